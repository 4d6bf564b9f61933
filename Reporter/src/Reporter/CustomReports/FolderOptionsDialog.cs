/*
 * Edits one set of folder-export options: the override flag, the target folder and the format
 * index, all starting from the options passed in.
 */
namespace Reporter.CustomReports
{
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// Where a scheduled report is exported to, and in which format.
	/// </summary>
	internal class FolderOptionsDialog : OptionsDialog
	{
		private AdvancedPage.FolderOptions _FolderOptions;
		private CheckBox chkOverride;
		private TextBox edFolder;
		private ComboBox cbFormat;

		public FolderOptionsDialog(ResStrings strings, AdvancedPage.FolderOptions options) : base(strings, "IDS_FOLDERDLG_TITLE")
		{
			_FolderOptions = options;
			chkOverride = AddCheck("IDS_FOLDERDLG_OVERRIDE", options.OverrideFolderOptions);
			edFolder = AddRow("IDS_FOLDERDLG_FOLDER", new TextBox());
			edFolder.Text = options.Folder;
			cbFormat = AddFormats(options.ReportFormat);
			AddButtons();
		}

		public AdvancedPage.FolderOptions FolderOptions
		{
			get { return _FolderOptions; }
		}

		protected override void SaveOptions()
		{
			// This runs only on OK and builds a new object, so after Cancel FolderOptions returns
			// the original; the folder path is stored trimmed.
			_FolderOptions = new AdvancedPage.FolderOptions();
			_FolderOptions.OverrideFolderOptions = chkOverride.Checked;
			_FolderOptions.Folder = edFolder.Text.Trim();
			_FolderOptions.ReportFormat = cbFormat.SelectedIndex;
		}
	}
}
