/*
 * Edits one set of e-mail options in a dialog built row by row through the OptionsDialog helpers.
 * The fields start from the options passed in, and only OK replaces those options with a new
 * object built from the fields.
 */
namespace Reporter.CustomReports
{
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// To whom and through which mail server a scheduled report is sent, and in which format.
	/// </summary>
	internal class EmailOptionsDialog : OptionsDialog
	{
		/// <summary>
		/// Until OK this is the object passed in, so after Cancel the EmailOptions property returns
		/// it unchanged.
		/// </summary>
		private AdvancedPage.EmailOptions _EmailOptions;
		private CheckBox chkOverride;
		private TextBox edTo;
		private TextBox edCC;
		private TextBox edFrom;
		private TextBox edServer;
		private TextBox edPort;
		private CheckBox chkAuth;
		private TextBox edUser;
		private TextBox edPassword;
		private ComboBox cbFormat;

		public EmailOptionsDialog(ResStrings strings, AdvancedPage.EmailOptions options) : base(strings, "IDS_EMAILDLG_TITLE")
		{
			_EmailOptions = options;
			chkOverride = AddCheck("IDS_EMAILDLG_OVERRIDE", options.OverrideEmail);
			edTo = AddRow("IDS_EMAILDLG_TO", new TextBox());
			edCC = AddRow("IDS_EMAILDLG_CC", new TextBox());
			edFrom = AddRow("IDS_EMAILDLG_FROM", new TextBox());
			edServer = AddRow("IDS_EMAILDLG_SERVER", new TextBox());
			edPort = AddRow("IDS_EMAILDLG_PORT", new TextBox());
			chkAuth = AddCheck("IDS_EMAILDLG_AUTH", options.SMTPRequiresAuth);
			edUser = AddRow("IDS_EMAILDLG_USER", new TextBox());
			edPassword = AddRow("IDS_EMAILDLG_PASSWORD", new TextBox());
			edPassword.PasswordChar = '*';
			// The stored ReportFormat is an index into the format list; an index out of range
			// shows the first format.
			cbFormat = AddFormats(options.ReportFormat);
			edTo.Text = options.ToEmailAdress;
			edCC.Text = options.CCEmailAdress;
			edFrom.Text = options.FromEmailAdress;
			edServer.Text = options.SMTPServer;
			edPort.Text = options.SMTPServerPort;
			edUser.Text = options.SMTPUser;
			edPassword.Text = options.SMTPPassword;
			// The buttons come last because AddButtons sizes the form below the ten rows above: 16
			// + 10 × 28 = 296, so the buttons sit at 304 and the client area is 340 high.
			AddButtons();
		}

		public AdvancedPage.EmailOptions EmailOptions
		{
			get { return _EmailOptions; }
		}

		protected override void SaveOptions()
		{
			_EmailOptions = new AdvancedPage.EmailOptions();
			_EmailOptions.OverrideEmail = chkOverride.Checked;
			_EmailOptions.ToEmailAdress = edTo.Text.Trim();
			_EmailOptions.CCEmailAdress = edCC.Text.Trim();
			_EmailOptions.FromEmailAdress = edFrom.Text.Trim();
			_EmailOptions.SMTPServer = edServer.Text.Trim();
			_EmailOptions.SMTPServerPort = edPort.Text.Trim();
			_EmailOptions.SMTPRequiresAuth = chkAuth.Checked;
			_EmailOptions.SMTPUser = edUser.Text.Trim();
			// Every text field is trimmed except the password, which is kept exactly as typed.
			_EmailOptions.SMTPPassword = edPassword.Text;
			_EmailOptions.ReportFormat = cbFormat.SelectedIndex;
		}
	}
}
