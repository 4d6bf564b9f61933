/*
 * Runs the custom-report wizard as a modal form. The constructor picks the page set from
 * WizardData.Type, gives every page the same strings and data object, and shows the first page.
 * Back and Next move through _Pages by ShowPage, and Next moves only after the current page
 * validates. Finish validates the last page and then, by type, saves into a filter of the data
 * file, into the schedule file, or only into the in-memory filter. The result is the DialogResult,
 * and GetError holds the message after a failed load or save.
 */
namespace Reporter.CustomReports
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// The custom-report wizard: shows the pages that WizardData.Type needs, one at a time, and
	/// on Finish saves what they hold into the filter, the data file or the schedule file.
	/// </summary>
	public class CustomReportsWizard : Form
	{
		/// <summary>
		/// Called on Finish of a schedule for fresh data; null closes the wizard with Abort.
		/// </summary>
		public delegate WizardData PassControl(object sender);
		public PassControl passControl;

		private ResStrings _Strings;
		private WizardData _Data;
		private IWizardPage[] _Pages;
		/// <summary>
		/// Index of the shown page; it stays -1 until the first ShowPage, so there is no page to
		/// hide then.
		/// </summary>
		private int _Current = -1;
		private string _Error = "";
		private Panel panelPage;
		private Label lineBottom;
		private Button btnBack;
		private Button btnNext;
		private Button btnFinish;
		private Button btnCancel;

		public CustomReportsWizard(ResStrings strings, WizardData data)
		{
			_Strings = strings;
			_Data = data;
			_Strings.SetModule("Wizards");
			InitializeComponent();

			// Any type not listed below gets the period page alone, and Finish then keeps its
			// result in memory only.
			switch (data.Type)
			{
				case WizardType.NewReport:
				case WizardType.EditReport:
					_Pages = new IWizardPage[] { new FilterConditionsPage(), new DateTimeSelectPage(), new GeneralPage() };
					break;
				case WizardType.NewScheduleGeneralReport:
				case WizardType.NewScheduleCustomReport:
				case WizardType.EditScheduleReport:
					_Pages = new IWizardPage[] { new DateTimeSelectPage(), new ScheduledTimePage(), new AdvancedPage() };
					break;
				default:
					_Pages = new IWizardPage[] { new DateTimeSelectPage() };
					break;
			}
			foreach (IWizardPage page in _Pages)
			{
				page.Strings = strings;
				page.Data = data;
			}
			ShowPage(0);
		}

		public string GetError()
		{
			return _Error;
		}

		private void InitializeComponent()
		{
			panelPage = new Panel();
			lineBottom = new Label();
			btnBack = new Button();
			btnNext = new Button();
			btnFinish = new Button();
			btnCancel = new Button();

			panelPage.Location = new Point(0, 0);
			panelPage.Size = new Size(495, 313);
			lineBottom.BorderStyle = BorderStyle.Fixed3D;
			lineBottom.Location = new Point(0, 315);
			lineBottom.Size = new Size(495, 2);
			btnBack.Location = new Point(164, 327);
			btnNext.Location = new Point(244, 327);
			btnFinish.Location = new Point(324, 327);
			btnCancel.Location = new Point(410, 327);
			btnBack.Text = _Strings.GetString("IDS_WIZARD_BACK");
			btnNext.Text = _Strings.GetString("IDS_WIZARD_NEXT");
			btnFinish.Text = _Strings.GetString("IDS_WIZARD_FINISH");
			btnCancel.Text = _Strings.GetString("IDS_WIZARD_CANCEL");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnBack.Click += new EventHandler(btnBack_Click);
			btnNext.Click += new EventHandler(btnNext_Click);
			btnFinish.Click += new EventHandler(btnFinish_Click);

			ClientSize = new Size(495, 360);
			Controls.AddRange(new Control[] { panelPage, lineBottom, btnBack, btnNext, btnFinish, btnCancel });
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = _Strings.GetString("IDS_WIZARD_TITLE");
		}

		private void ShowPage(int index)
		{
			if (_Current >= 0)
				_Pages[_Current].Page.Visible = false;
			_Current = index;

			IWizardPage page = _Pages[index];
			// A failed load is noted in _Error, but the page is still shown.
			if (page.InitializePage() < 0)
				_Error = "The wizard page " + page.Page.Name + " could not be loaded.";
			// A page's control is added to the panel once and is only hidden when left, so its
			// edits survive Back and Next.
			if (!panelPage.Controls.Contains(page.Page))
				panelPage.Controls.Add(page.Page);
			page.Page.Visible = true;

			// With three pages, index 2 enables Back and Finish and disables Next, so Enter
			// triggers Finish; a one-page wizard shows Finish alone.
			btnBack.Enabled = index > 0;
			btnNext.Enabled = index < _Pages.Length - 1;
			btnFinish.Enabled = index == _Pages.Length - 1;
			AcceptButton = btnFinish.Enabled ? btnFinish : btnNext;
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			ShowPage(_Current - 1);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			if (_Pages[_Current].ValidateData())
				ShowPage(_Current + 1);
		}

		private void btnFinish_Click(object sender, EventArgs e)
		{
			if (!_Pages[_Current].ValidateData())
				return;
			try
			{
				switch (_Data.Type)
				{
					case WizardType.NewReport:
					case WizardType.EditReport:
						SaveReport();
						break;
					case WizardType.NewScheduleGeneralReport:
					case WizardType.NewScheduleCustomReport:
					case WizardType.EditScheduleReport:
						if (!SaveSchedule())
						{
							DialogResult = DialogResult.Abort;
							return;
						}
						break;
					default:
						// The chosen period stays in memory, in the filter the report is run with.
						_Pages[0].SaveData(_Data.UseFilter, _Data);
						break;
				}
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				// Any failure while saving closes the wizard with Cancel; the caller reads the
				// reason through GetError.
				_Error = ex.Message;
				DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// A new report is a copy of the report's default filter under a fresh id.
		/// </summary>
		private void SaveReport()
		{
			Filter filter;
			// A new report goes into the data file under the id AddFilter made, and FilterId is
			// updated so the caller learns that id.
			if (_Data.Type == WizardType.NewReport)
			{
				_Data.FilterFramework.MoveToTool(_Data.ReportId);
				filter = _Data.FilterFramework.AddFilter();
				filter.SetProperty("imageIndex", false, _Data.ReportIconIndex);
				_Data.FilterId = filter.GetProperty("id");
			}
			else
			{
				filter = _Data.FilterFramework.FindFilter(_Data.FilterId);
			}
			foreach (IWizardPage page in _Pages)
				page.SaveData(filter, _Data);
			filter.SaveFilters(_Data.DataFileName);
		}

		private bool SaveSchedule()
		{
			WizardData data = _Data;
			if (passControl != null)
			{
				data = passControl(this);
				_Strings.SetModule("Wizards");
				// No data from the callback aborts the schedule before anything is written.
				if (data == null)
					return false;
			}

			ScheduleSettings settings = data.ScheduleSettings;
			// Only a new schedule gets a fresh entry and its fixed properties; an edit reuses
			// ScheduleId.
			if (data.Type != WizardType.EditScheduleReport)
			{
				data.ScheduleId = settings.AddReport();
				settings.SetProperty("parentID", data.ReportId);
				settings.SetProperty("applicationId", data.ApplicationId);
				settings.SetProperty("description", data.ReportDescription);
				settings.SetScheduledWorkingNode("tabGeneral");
				settings.SetProperty("reportTitle", data.ReportTitle);
			}
			foreach (IWizardPage page in _Pages)
			{
				// Re-selects the schedule's entry before every page, so no page depends on where
				// the one before it left the settings cursor.
				settings.MoveToReport(data.ScheduleId);
				page.SaveScheduleData(data);
			}
			settings.SaveConfigFile(data.ScheduleFileName);
			// Copies the id back to the wizard's own data, which is a different object from data
			// when the callback supplied fresh data.
			_Data.ScheduleId = data.ScheduleId;
			return true;
		}
	}
}
