/*
 * Provides the general-settings step of a report wizard, a page for choosing a sort field and sort
 * direction. The host sets Strings and Data and then calls InitializePage, which reads the
 * filter's general tab once and fills the combo boxes. SaveData later writes the choices back into
 * a filter. WizardData holds the wizard type, the filter framework, and the report and schedule
 * settings that both steps read. For schedule types, its FilterFramework getter moves the
 * framework to the report's tool.
 */
namespace Reporter.CustomReports
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// Summary description for GeneralPage.
	/// </summary>
	public class GeneralPage : UserControl, IWizardPage
	{
		private const string True = "true";
		private const string False = "false";

		private ResStrings _Strings;
		private WizardData _Data;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Label lblCheckDescription;
		private System.Windows.Forms.Label lblCheckTitle;
		private System.Windows.Forms.PictureBox pictureTop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbSort;
		private System.Windows.Forms.ComboBox cbSortDirection;
		/// <summary>
		/// Comma-separated sort field keys, or "disabled", read from the filter's sortFields
		/// property; null until LoadData assigns it.
		/// </summary>
		private string sortFields;
		private System.Windows.Forms.Label label3;
		private bool _IsInitialized;
		private Filter currentFilter;

		private string lastSelectedSortField = "";
		private string rptSource = "";
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public GeneralPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GeneralPage));
			this.panelTop = new System.Windows.Forms.Panel();
			this.lblCheckDescription = new System.Windows.Forms.Label();
			this.lblCheckTitle = new System.Windows.Forms.Label();
			this.pictureTop = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbSort = new System.Windows.Forms.ComboBox();
			this.cbSortDirection = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.White;
			this.panelTop.Controls.AddRange(new System.Windows.Forms.Control[] {
						   this.lblCheckDescription,
						   this.lblCheckTitle,
						   this.pictureTop,
						   this.label1});
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(495, 64);
			this.panelTop.TabIndex = 1;
			// 
			// lblCheckDescription
			// 
			this.lblCheckDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCheckDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblCheckDescription.Location = new System.Drawing.Point(34, 32);
			this.lblCheckDescription.Name = "lblCheckDescription";
			this.lblCheckDescription.Size = new System.Drawing.Size(392, 14);
			this.lblCheckDescription.TabIndex = 6;
			this.lblCheckDescription.Text = "Select the sorting and grouping conditions.";
			// 
			// lblCheckTitle
			// 
			this.lblCheckTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCheckTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold);
			this.lblCheckTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblCheckTitle.Location = new System.Drawing.Point(16, 10);
			this.lblCheckTitle.Name = "lblCheckTitle";
			this.lblCheckTitle.Size = new System.Drawing.Size(408, 17);
			this.lblCheckTitle.TabIndex = 5;
			this.lblCheckTitle.Text = "General settings";
			// 
			// pictureTop
			// 
			this.pictureTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.pictureTop.Image = ((System.Drawing.Image)(resources.GetObject("pictureTop.Image")));
			this.pictureTop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pictureTop.Location = new System.Drawing.Point(438, 8);
			this.pictureTop.Name = "pictureTop";
			this.pictureTop.Size = new System.Drawing.Size(48, 48);
			this.pictureTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureTop.TabIndex = 4;
			this.pictureTop.TabStop = false;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(0, 62);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(495, 2);
			this.label1.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(34, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(428, 36);
			this.label2.TabIndex = 13;
			this.label2.Text = @"Please specify the sorting condition that will be applied on the report. The available sorting conditions can vary, depending on the current report.";
			// 
			// cbSort
			// 
			this.cbSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSort.ItemHeight = 13;
			this.cbSort.Items.AddRange(new object[] {
				"Computer Name",
				"User Name",
				"Date / time"});
			this.cbSort.Location = new System.Drawing.Point(34, 160);
			this.cbSort.Name = "cbSort";
			this.cbSort.Size = new System.Drawing.Size(284, 21);
			this.cbSort.TabIndex = 14;
			// 
			// cbSortDirection
			// 
			this.cbSortDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSortDirection.ItemHeight = 13;
			this.cbSortDirection.Items.AddRange(new object[] {
				"Ascending",
				"Descending"});
			this.cbSortDirection.Location = new System.Drawing.Point(328, 160);
			this.cbSortDirection.Name = "cbSortDirection";
			this.cbSortDirection.Size = new System.Drawing.Size(114, 21);
			this.cbSortDirection.TabIndex = 16;
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(34, 216);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(410, 3);
			this.label3.TabIndex = 17;
			// 
			// GeneralPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						   this.label3,
						   this.cbSortDirection,
						   this.cbSort,
						   this.label2,
						   this.panelTop});
			this.Name = "GeneralPage";
			this.Size = new System.Drawing.Size(495, 313);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns 1 when ready and -1 when loading threw, after logging the message. Strings is
		/// used outside the try block, so a null Strings throws to the caller, while a null Data is
		/// caught and yields -1.
		/// </summary>
		public int InitializePage()
		{
			// The flag is set before loading, so a second call returns 1 even if the first load
			// failed.
			if (_IsInitialized)
				return 1;

			_IsInitialized = true;

			// Initialize strings
			lblCheckTitle.Text = Strings.GetString("IDS_WIZARDGENERAL_TITLE");

			lblCheckDescription.Text = Strings.GetString("IDS_WIZARDGENERAL_HEADER");
			label2.Text = Strings.GetString("IDS_WIZARDGENERAL_SORTCOND");

			try
			{
				// The three schedule types take the schedule path; every other type, including
				// CustomDateSpecify and runReport, goes to LoadData.
				if( _Data.Type == WizardType.NewScheduleGeneralReport ||
					_Data.Type == WizardType.NewScheduleCustomReport || 
					_Data.Type == WizardType.EditScheduleReport)
				{
					LoadScheduleData();
				}
				else
				{
					LoadData();
				}
			}
			catch(Exception e)
			{
				LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.LANDETROError, e.Message);					
				return -1;
			}
			return 1;
		}

		public ResStrings Strings 
		{
			set	
			{
				_Strings = value;
			}
			get 
			{
				return _Strings;
			}
		}

		public bool ValidateData()
		{
			bool noErrorsFound = true;
			return noErrorsFound;
		}

		public System.Windows.Forms.Control Page
		{
			get	
			{
				return this;
			}
		}

		public WizardData Data
		{
			get	
			{
				return _Data;
			}
			set
			{
				_Data = value;
			}
		}

		/// <summary>
		/// Writes this page's choices into the general tab of the given filter. sortFields must
		/// already be loaded by LoadData.
		/// </summary>
		public void SaveData(Filter filter, WizardData wizData)
		{
			// Update qery properties
			filter.SelectTab("tabGeneral");	

			// Each property keeps the same boolean flag for writing and reading: false for queryId
			// and reportFile, true for the sort settings, matching LoadData.
			filter.SetProperty("queryId", false, wizData.QueryId);
			
			// The report file could be changed in the List Report Page
			string reportFile = "";

			// Check if the report file should be changed (in case of standard reports...)
			if(reportFile != "")
			{
				filter.SetProperty("reportFile", false, reportFile);
			}
			else
			{
				filter.SetProperty("reportFile", false, wizData.ReportFile);
			}
			
			// Save the sorting fields
			filter.SetProperty("sortFields", true, sortFields);
			// The check ignores case, so "Disabled" also skips writing sortSelected and
			// sortDirection.
			if(sortFields.ToLower() != "disabled")
			{
				// Stores the cbSort position as text, for example "2" for the third item, or "-1"
				// with nothing selected; UpdateSortFields parses it back.
				filter.SetProperty("sortSelected", true, cbSort.SelectedIndex.ToString());
				// Index 0 saves "ascending"; any other index, including -1, saves "descending".
				if(cbSortDirection.SelectedIndex == 0)
					filter.SetProperty("sortDirection", true, "ascending");
				else
					filter.SetProperty("sortDirection", true, "descending");
			}
		}

		public void SaveScheduleData(WizardData wizData)
		{
		}

		/// <summary>
		/// EditReport finds the filter by FilterId, and NewReport moves to ReportId's tool and
		/// takes its default filter. Any other type leaves the filter null, so the combo boxes keep
		/// their designer items.
		/// </summary>
		private void LoadData()
		{
			Filter filter = null;

			// Open the default filter
			if(_Data.Type == WizardType.EditReport)
			{
				filter = _Data.FilterFramework.FindFilter(_Data.FilterId);
			}
			if(_Data.Type == WizardType.NewReport)
			{
				_Data.FilterFramework.MoveToTool(_Data.ReportId);
				filter = _Data.FilterFramework.GetDefaultFilter();
			}
			currentFilter = filter;			
			if(filter != null)	
			{
				filter.SelectTab("tabGeneral");
				
				if(_Data.Type == WizardType.EditReport)
				{
					// Editing takes the report file stored in the filter; a new report takes it
					// from the wizard data.
					rptSource = filter.GetProperty("reportFile", false).ToLower();
				}
				else if(_Data.Type == WizardType.NewReport)
				{
					rptSource = _Data.ReportFile.ToLower();
				}

				sortFields = filter.GetProperty("sortFields", true);
				// Any casing of "disabled" hides both combo boxes and swaps the prompt; a missing
				// value makes ToLower throw, so InitializePage returns -1.
				if(sortFields.ToLower() == "disabled")
				{
					cbSort.Visible = false;
					cbSortDirection.Visible = false;
					label2.Text = Strings.GetString("IDS_WIZARDGENERAL_NOSORT");
				}
				else
				{
					UpdateSortFields(filter, false);
				}
			}
		}

		private void LoadScheduleData()
		{
		}

		/// <summary>
		/// Rebuilds cbSort from sortFields, then restores the saved field and direction, from the
		/// filter when one is given and otherwise from the schedule settings.
		/// </summary>
		private void UpdateSortFields(Filter filter, bool isReportTypeChanged)
		{
			// This is an exact, case-sensitive match; LoadData has already handled other casings
			// before calling here.
			if(sortFields == "disabled")
			{
				label2.Text = Strings.GetString("IDS_WIZARDGENERAL_NOSORT");
				cbSort.Visible = false;
				cbSortDirection.Visible = false;
				return;
			}

			cbSort.Items.Clear();

			// Split yields at least one element, so the block runs for any non-null string.
			// Entries are not trimmed, so "computer, user" gives " user", which matches no case.
			string[] fields = sortFields.Split(",".ToCharArray());
			if(fields.Length > 0)
			{
				// The captions come from the IDS_SortStrings module, and the module is set back to
				// Wizards after the loop so later lookups on the shared Strings get wizard texts.
				Strings.SetModule("IDS_SortStrings");
				// Insert the sort directions
				cbSortDirection.Items.Clear();
				cbSortDirection.Items.Add(Strings.GetString("CP_Ascending"));
				cbSortDirection.Items.Add(Strings.GetString("CP_Descending"));

				// Query the combbox sorting fields from the strings.xml file
				int fieldNumber = 0;
				// Unknown keys add no item, but fieldNumber still counts them. For
				// "computer,foo,date", date is field 2 but item 1.
				foreach(string field in fields)
				{
					switch(field)
					{
						case "computer":
							cbSort.Items.Add(Strings.GetString("CP_Computer"));
							break;
						case "user":
							cbSort.Items.Add(Strings.GetString("CP_User"));
							break;
						case "date":
							cbSort.Items.Add(Strings.GetString("CP_Date"));
							break;
						case "event_type":
							cbSort.Items.Add(Strings.GetString("CP_EventType"));
							break;
						case "device_class":
							cbSort.Items.Add(Strings.GetString("CP_DeviceClass"));
							break;
						case "device_category":
							cbSort.Items.Add(Strings.GetString("CP_DeviceCategory"));
							break;
						case "conn_port":
							cbSort.Items.Add(Strings.GetString("CP_ConnectionPort"));
							break;
						case "application":
							cbSort.Items.Add(Strings.GetString("CP_Application"));
							break;
						case "device_path":
							cbSort.Items.Add(Strings.GetString("CP_DevicePath"));
							break;
						case "device_descr":
							cbSort.Items.Add(Strings.GetString("CP_DeviceDescr"));
							break;
						case "real_file_type":
							cbSort.Items.Add(Strings.GetString("CP_RealFileType"));
							break;
					}

					// This choice is provisional; the saved sortSelected read below overwrites it.
					if(field == lastSelectedSortField)
					{
						cbSort.SelectedIndex = fieldNumber;
					}
					fieldNumber++;
				}

				Strings.SetModule("Wizards");
			}


			try
			{
				if(filter != null)
				{
					// A missing or non-numeric value, or an index past the item count, throws and
					// falls back to the first field.
					cbSort.SelectedIndex = Int32.Parse(filter.GetProperty("sortSelected", true));
				}
				else
				{
					cbSort.SelectedIndex = Int32.Parse(_Data.ScheduleSettings.GetProperty("sortSelected"));
				}
			}
			catch(Exception)
			{
				cbSort.SelectedIndex = 0;
			}
			

			// Sorting direction
			string direction = "";
			if(filter != null)
			{
				direction = filter.GetProperty("sortDirection", true);
			}
			else
			{
				direction = _Data.ScheduleSettings.GetProperty("sortDirection");
			}

			// Only the exact "descending" that SaveData writes selects index 1; anything else,
			// including empty, selects ascending.
			if(direction == "descending")
				cbSortDirection.SelectedIndex = 1;
			else
				cbSortDirection.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// A page gets Strings and Data, then InitializePage, then SaveData or SaveScheduleData to
	/// store its choices.
	/// </summary>
	public interface IWizardPage
	{
		int InitializePage();
		ResStrings Strings { set; get; }
		bool ValidateData();
		System.Windows.Forms.Control Page { get; }
		WizardData Data { get; set; }
		void SaveData(Filter filter, WizardData wizData);
		void SaveScheduleData(WizardData wizData);
	}

	/// <summary>
	/// NewReport is 0 and each later value is one higher, so inserting a member renumbers those
	/// after it.
	/// </summary>
	public enum WizardType
	{
		NewReport = 0,
		EditReport,
		NewScheduleGeneralReport,
		NewScheduleCustomReport,
		EditScheduleReport,
		CustomDateSpecify,
		runReport
	}

	/// <summary>
	/// Type must be set before DataFileName, whose setter branches on it. For EditScheduleReport,
	/// ScheduleId and ScheduleSettings must be set before FilterFramework is read.
	/// </summary>
	public class WizardData
	{
		private WizardType _Type;
		private string _FilterId = "";
		private FilterFramework _FilterFramework;
		private FilterQuery _FilterQuery;
		private string _ReportId = "";
		private string _ReportName = "";
		private string _ReportTitle = "";
		private string _ReportDescription = "";
		private System.Drawing.Image _ReportIcon;
		private string _ReportIconIndex;
		private string _DataFileName = "";
		private string _DatabaseConnectionString = "";

		// Integration properties
		private string _ReportParentId = "";
		private string _ReportFile = "";
		private string _ReportFileSQL = "";
		private Filter _UseFilter;
		private string _QueryId;

		// Schedule properties
		private string _ScheduleId = "";
		private string _ScheduleFileName = "";
		private ScheduleSettings _ScheduleSettings;

		// For custom tasks support
		private string _ApplicationName = "";
		private string _ApplicationId = "";

		public WizardData(WizardType type)
		{
			_Type = type;
		}
		public WizardData(WizardType type, string filterId)
		{
			_Type = type;
			_FilterId = filterId;
		}

		/// <summary>
		/// Moves the schedule settings to ScheduleId and copies its parentID into _ReportId; logs
		/// and returns false when the schedule is not found.
		/// </summary>
		private bool GetReportId()
		{
			if(!ScheduleSettings.MoveToReport(ScheduleId))
			{
				LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.LANDETROError, 
					"The scheduled report has not been found in the xml file. Canceling wizard.");
				return false;
			}
			_ReportId = ScheduleSettings.GetProperty("parentID");
			return true;
		}

		public WizardType Type			
		{ get {return _Type;} set {_Type = value;} }

		public string FilterId
		{ get {return _FilterId;} set {_FilterId = value;} }

		public FilterFramework FilterFramework	
		{
			get 
			{
				// The two report types get the stored framework untouched. Every other type calls
				// MoveToTool on each read, and EditScheduleReport first resolves an empty
				// _ReportId from the schedule, returning null if that lookup fails.
				if(_Type != WizardType.EditReport && _Type != WizardType.NewReport)
				{
					// If the type is schedule report, we need the tool corresponding to it.
					if(_ReportId.Length == 0 &&	_ScheduleSettings != null)
					{
						if(_Type == WizardType.EditScheduleReport)
						{
							if(!GetReportId())
							{
								return null;
							}
						}
					}
					// Form the report move to the apropriate tool and return the filter.
					_FilterFramework.MoveToTool(_ReportId);
				}
				return _FilterFramework;
			}
			set
			{
				_FilterFramework = value;
			}
		}

		public FilterQuery FilterQuery
		{ get {return _FilterQuery;} set {_FilterQuery = value;} }

		public string ReportId
		{ get {return _ReportId;} set {_ReportId = value;} }

		public string ReportName	
		{ get {return _ReportName;} set {_ReportName = value;} }

		public string ReportTitle	
		{ get {return _ReportTitle;} set {_ReportTitle = value;} }

		public string ReportDescription	
		{ get {return _ReportDescription;} set {_ReportDescription = value;} }

		public System.Drawing.Image ReportIcon
		{ get {return _ReportIcon;} set {_ReportIcon = value;} }

		public string ReportIconIndex
		{ get {return _ReportIconIndex;} set {_ReportIconIndex = value;} }
			
		public string DataFileName			
		{ 
			get {return _DataFileName;} 
			set 
			{
				// For schedule types, setting the name builds a Framework from it and replaces
				// _FilterFramework with its LNSSData.
				if(_Type != WizardType.EditReport && _Type != WizardType.NewReport)
				{
					// For schedule types. 
					// To enable the creation of the Framework object it is necessary to set the xml file name
					// to the property of the Framework.
					_DataFileName = value;
					Framework frmwrk = new Framework();
					frmwrk.SetXMLFileName(_DataFileName);					
					_FilterFramework = frmwrk.LNSSData;
				}
				else
				{
					_DataFileName = value;
				}
			} 
		}

		public string DatabaseConnectionString
		{ get {return _DatabaseConnectionString;} set {_DatabaseConnectionString = value;} }

		public string ReportParentId
		{ get {return _ReportParentId;} set {_ReportParentId = value;} }

		public string ReportFile	
		{ get {return _ReportFile;} set {_ReportFile = value;} }

		public string ReportFileSQL
		{ get {return _ReportFileSQL;} set {_ReportFileSQL = value;} }

		public Filter UseFilter
		{ get {return _UseFilter;} set {_UseFilter = value;} }

		public string QueryId
		{ get {return _QueryId;} set {_QueryId = value;} }
		
		// Schedule properties	
		public string ScheduleFileName
		{
			get {return _ScheduleFileName;} 
			set 
			{
				try
				{
					// The name is stored before loading, so if loading throws, ScheduleFileName
					// shows the new name while ScheduleSettings keeps its old value.
					_ScheduleFileName = value;
					Framework frmwrk = new Framework();
					frmwrk.SetXMLFileName(_ScheduleFileName);
					_ScheduleSettings = frmwrk.ScheduleReports;
				}
				catch(Exception e)
				{						
					LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.LANDETROError, e.Message);
					throw e;
				}
			}
		}

		public string ScheduleId
		{ get {return _ScheduleId;} set {_ScheduleId = value;} }

		public ScheduleSettings ScheduleSettings
		{ get {return _ScheduleSettings;} set {_ScheduleSettings = value;} }

		// For custom reports		
		public string ApplicationName
		{ get {return _ApplicationName;} set {_ApplicationName = value;} }

		public string ApplicationId
		{ get {return _ApplicationId;} set {_ApplicationId = value;} }

	}

}
