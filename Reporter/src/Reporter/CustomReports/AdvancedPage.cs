/*
 * A wizard page where the user chooses whether a scheduled report is exported to a folder,
 * emailed, or both, and can override the folder and email settings for that schedule. Strings and
 * Data must be set before InitializePage, which fills the labels and loads the options, from the
 * saved schedule when editing one or otherwise from the defaults in the schedule file. The two
 * options objects are shared state: the settings dialogs replace them, and SaveScheduleData writes
 * them back with the two check box states.
 */
namespace Reporter.CustomReports
{
	#region Namespaces
		using System;
		using System.Windows.Forms;
		using System.Drawing;
		using GfiLogging;
		using reporterCRMI;
    using System.ComponentModel;
	#endregion
	
	class AdvancedPage : System.Windows.Forms.UserControl, IWizardPage
	{
    #region Members
        /// <summary>
        /// Mirrors the "email" node of the schedule settings; OverrideEmail is stored as "isUsed"
        /// and SMTPRequiresAuth as "isSMTP", each as "1" or "0".
        /// </summary>
        internal class EmailOptions
        {
            public bool OverrideEmail;
            public string ToEmailAdress;
            public string CCEmailAdress;
            public string FromEmailAdress;
            public string SMTPServer;
            public string SMTPServerPort;
            public bool SMTPRequiresAuth;
            public string SMTPUser;
            public string SMTPPassword;
            public int ReportFormat;
        }
        /// <summary>
        /// Mirrors the "folder" node; OverrideFolderOptions is stored as "isUsed", "1" or "0".
        /// </summary>
        internal class FolderOptions
        {
            public bool OverrideFolderOptions;
            public string Folder;
            public int ReportFormat;
        }

		private ResStrings _Strings;
		private EmailOptions _EmailOptions = new EmailOptions();
		private FolderOptions _FolderOptions = new FolderOptions();
		/// <summary>
		/// Set on the first InitializePage call, so later calls return at once even if Data has
		/// changed since.
		/// </summary>
		private bool _IsInitialized=false;
		private WizardData	_Data;
    private Panel panelTop;
    private Label lblCheckDescription;
    private Label lblCheckTitle;
    private PictureBox pictureTop;
    private Label label1;
    private Label label2;
    private ImageList imageList;
    private Label label4;
    private PictureBox pictureBox1;
    private Label label5;
    private Button btnStorageSettings;
    private Button btnEmailSettings;
    private Label label6;
    private PictureBox pictureBox2;
    private Label label7;
    private CheckBox chkExport;
    private CheckBox chkMail;
    private IContainer components;
	#endregion

    #region Constructors
    public AdvancedPage()
    {
        InitializeComponent();
    }
    #endregion

    #region Disposing
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedPage));
        this.panelTop = new System.Windows.Forms.Panel();
        this.lblCheckDescription = new System.Windows.Forms.Label();
        this.lblCheckTitle = new System.Windows.Forms.Label();
        this.pictureTop = new System.Windows.Forms.PictureBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.label4 = new System.Windows.Forms.Label();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.label5 = new System.Windows.Forms.Label();
        this.btnStorageSettings = new System.Windows.Forms.Button();
        this.btnEmailSettings = new System.Windows.Forms.Button();
        this.label6 = new System.Windows.Forms.Label();
        this.pictureBox2 = new System.Windows.Forms.PictureBox();
        this.label7 = new System.Windows.Forms.Label();
        this.chkExport = new System.Windows.Forms.CheckBox();
        this.chkMail = new System.Windows.Forms.CheckBox();
        this.panelTop.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelTop
        // 
        resources.ApplyResources(this.panelTop, "panelTop");
        this.panelTop.BackColor = System.Drawing.Color.White;
        this.panelTop.Controls.Add(this.lblCheckDescription);
        this.panelTop.Controls.Add(this.lblCheckTitle);
        this.panelTop.Controls.Add(this.pictureTop);
        this.panelTop.Controls.Add(this.label1);
        this.panelTop.Name = "panelTop";
        // 
        // lblCheckDescription
        // 
        resources.ApplyResources(this.lblCheckDescription, "lblCheckDescription");
        this.lblCheckDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.lblCheckDescription.Name = "lblCheckDescription";
        // 
        // lblCheckTitle
        // 
        resources.ApplyResources(this.lblCheckTitle, "lblCheckTitle");
        this.lblCheckTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.lblCheckTitle.Name = "lblCheckTitle";
        // 
        // pictureTop
        // 
        resources.ApplyResources(this.pictureTop, "pictureTop");
        this.pictureTop.Name = "pictureTop";
        this.pictureTop.TabStop = false;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label2.Name = "label2";
        // 
        // imageList
        // 
        this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
        this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label4.Name = "label4";
        // 
        // pictureBox1
        // 
        resources.ApplyResources(this.pictureBox1, "pictureBox1");
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.TabStop = false;
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label5.Name = "label5";
        // 
        // btnStorageSettings
        // 
        resources.ApplyResources(this.btnStorageSettings, "btnStorageSettings");
        this.btnStorageSettings.Name = "btnStorageSettings";
        this.btnStorageSettings.Click += new System.EventHandler(this.btnStorageSettings_Click);
        // 
        // btnEmailSettings
        // 
        resources.ApplyResources(this.btnEmailSettings, "btnEmailSettings");
        this.btnEmailSettings.Name = "btnEmailSettings";
        this.btnEmailSettings.Click += new System.EventHandler(this.btnEmailSettings_Click);
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label6.Name = "label6";
        // 
        // pictureBox2
        // 
        resources.ApplyResources(this.pictureBox2, "pictureBox2");
        this.pictureBox2.Name = "pictureBox2";
        this.pictureBox2.TabStop = false;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label7.Name = "label7";
        // 
        // chkExport
        // 
        resources.ApplyResources(this.chkExport, "chkExport");
        this.chkExport.Checked = true;
        this.chkExport.CheckState = System.Windows.Forms.CheckState.Checked;
        this.chkExport.Name = "chkExport";
        this.chkExport.CheckedChanged += new System.EventHandler(this.chkExport_CheckedChanged);
        // 
        // chkMail
        // 
        resources.ApplyResources(this.chkMail, "chkMail");
        this.chkMail.Checked = true;
        this.chkMail.CheckState = System.Windows.Forms.CheckState.Checked;
        this.chkMail.Name = "chkMail";
        this.chkMail.CheckedChanged += new System.EventHandler(this.chkMail_CheckedChanged);
        // 
        // AdvancedPage
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.chkMail);
        this.Controls.Add(this.chkExport);
        this.Controls.Add(this.btnEmailSettings);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.pictureBox2);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.btnStorageSettings);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.panelTop);
        this.Name = "AdvancedPage";
        this.panelTop.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion

    #region Page Implementation

		#region Initialize the page
			/// <summary>
			/// Returns 1 on success or on a repeat call, and -1 if any step throws; the exception
			/// is logged as an error and not rethrown. A non-numeric "format" value also ends here
			/// as -1.
			/// </summary>
			public int InitializePage()
			{
				if(_IsInitialized == true)
				{
					return 1;
				}

				_IsInitialized = true;

				try
				{
					lblCheckTitle.Text			= Strings.GetString("IDS_WIZARDADVANCED_TITLE");
					lblCheckDescription.Text	= Strings.GetString("IDS_WIZARDADVANCED_HEADER");

					label2.Text					= Strings.GetString("IDS_WIZARDADVANCED_HEADER2");

					chkExport.Text				= Strings.GetString("IDS_WIZARDADVANCED_EXPORT");
					label5.Text					= Strings.GetString("IDS_WIZARDADVANCED_EXPORT2");
					btnStorageSettings.Text		= Strings.GetString("IDS_WIZARDADVANCED_SETTINGS");

					chkMail.Text				= Strings.GetString("IDS_WIZARDADVANCED_SEND");
					label6.Text					= Strings.GetString("IDS_WIZARDADVANCED_SEND2");
					btnEmailSettings.Text		= Strings.GetString("IDS_WIZARDADVANCED_SETTINGS");

					
					// Only edit mode reads saved check box states; for a new schedule both boxes
					// stay checked as the designer set them.
					if (_Data.Type == WizardType.EditScheduleReport)
					{
						// Positions the settings on this schedule before any GetProperty call
						// reads from it.
						_Data.ScheduleSettings.MoveToReport(_Data.ScheduleId);

						// Only the exact value "0" unchecks a box, so a missing or other value
						// leaves it checked. Unchecking raises CheckedChanged, which disables the
						// matching settings button.
						if (_Data.ScheduleSettings.GetProperty("export")=="0")
							chkExport.Checked = false;
						if (_Data.ScheduleSettings.GetProperty("sendemail")=="0")
							chkMail.Checked = false;

						LoadEmailOptions(_Data.ScheduleSettings);
						LoadFolderOptions(_Data.ScheduleSettings);
					}
					else
					{
						LoadEmailOptions(null);
						LoadFolderOptions(null);
					}
				}
				catch (Exception e)
				{
					GFILog.LogEntry(GFILogType.Error, e.Message);
					return -1;
				}
				return 1;
			}

		#endregion
		#region Strings

			public ResStrings Strings
			{
				get
				{
					return _Strings;
				}
				set
				{
					_Strings = value;
				}
			}

		#endregion
		#region ValidateData
			/// <summary>
			/// Requires at least one action; with both boxes unchecked it warns, moves focus to the
			/// export box and returns false.
			/// </summary>
			public bool ValidateData()
			{
                if (this.chkExport.Checked == false && this.chkMail.Checked == false)
                {
                    MessageBox.Show(this, _Strings.GetString("IDS_ERROR_NO_SCHEDULE_ACTION"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    chkExport.Focus();
                    return false;
                }
				return true;
			}

		#endregion
		#region Page

			public Control Page
			{
				get
				{
					return this;
				}
			}

		#endregion
		#region Data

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

		#endregion
		#region Save to datastore
			/// <summary>
			/// Left empty; this page writes its data only through SaveScheduleData.
			/// </summary>
			public void SaveData(Filter filter, WizardData wizData)
			{
			}

			/// <summary>
			/// This writes through the passed wizard data. Failures are logged and passed on to the
			/// caller.
			/// </summary>
			public void SaveScheduleData(WizardData wizData)
			{
				try
				{

					// The export and sendemail flags are written before either save helper
					// switches the working node to "folder" or "email".
					if (chkExport.Checked == false)
						wizData.ScheduleSettings.SetProperty("export", "0");
					else
						wizData.ScheduleSettings.SetProperty("export", "1");

					if (chkMail.Checked == false)
						wizData.ScheduleSettings.SetProperty("sendemail", "0");
					else
						wizData.ScheduleSettings.SetProperty("sendemail", "1");
		
					SaveFolderOptions(wizData);
					SaveEmailOptions(wizData);
				}
				catch (Exception e)
				{
					GFILog.LogEntry(GFILogType.Error, e.Message);
					throw;
				}
			}
		#endregion

	#endregion

	#region General Methods

		private void btnStorageSettings_Click(object sender, System.EventArgs e)
		{

			// The dialog starts from the current options; on OK its object replaces them, and on
			// any other result the earlier options are kept.
			FolderOptionsDialog dlg = new FolderOptionsDialog(_Strings, _FolderOptions);
			dlg.Strings = this.Strings;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				_FolderOptions = dlg.FolderOptions;
			}
			dlg.Dispose();

        }

		private void btnEmailSettings_Click(object sender, System.EventArgs e)
		{
			
			EmailOptionsDialog dlg = new EmailOptionsDialog(_Strings, _EmailOptions);
			dlg.Strings = this.Strings;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				_EmailOptions = dlg.EmailOptions;
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Builds a new Framework on each call, pointed at _Data.ScheduleFileName, so Data must be
		/// set; when a page initializes with defaults, each loader reads the file separately.
		/// </summary>
		private ScheduleSettings GetDefaultsSettingsObject()
		{
			reporterCRMI.Framework fw = new reporterCRMI.Framework();
			fw.SetXMLFileName(_Data.ScheduleFileName);
			return fw.ScheduleSettings;
		}

	#endregion

		#region private Properties

		/// <summary>
		/// With settings given, reads the scheduled "folder" node; if "isUsed" is not "1", the
		/// override is off and the call repeats with null to take Folder and format from the
		/// defaults node instead. The null branch never recurses, so this goes one level deep at
		/// most. Example: "isUsed" = "0" leaves OverrideFolderOptions false and Folder from
		/// defaults.
		/// </summary>
		private void LoadFolderOptions(ScheduleSettings settings)
		{

			if (settings != null)
			{
				settings.SetScheduledWorkingNode("folder");
				_FolderOptions.OverrideFolderOptions = settings.GetProperty("isUsed")=="1";
				if (!_FolderOptions.OverrideFolderOptions)
				{
					LoadFolderOptions(null);
					return;
				}
			}
			else
			{
				settings = GetDefaultsSettingsObject();
				settings.SetWorkingNode("folder");
			}

			_FolderOptions.Folder = settings.GetProperty("folder");
			// Convert.ToInt32 returns 0 for a null string but throws on non-numeric text.
			_FolderOptions.ReportFormat = Convert.ToInt32(
				settings.GetProperty("format")
				);
		}
		/// <summary>
		/// Same pattern as LoadFolderOptions for the "email" node. On the null path OverrideEmail
		/// is not touched, so for a new schedule it stays at its default of false.
		/// </summary>
		private void LoadEmailOptions(ScheduleSettings settings)
		{
			if (settings != null)
			{
				settings.SetScheduledWorkingNode("email");
				_EmailOptions.OverrideEmail = settings.GetProperty("isUsed")=="1";
				if (!_EmailOptions.OverrideEmail)
				{
					LoadEmailOptions(null);
					return;
				}
			}
			else
			{
				settings = GetDefaultsSettingsObject();
				settings.SetWorkingNode("email");
			}

			_EmailOptions.ToEmailAdress = settings.GetProperty("to");
			_EmailOptions.CCEmailAdress = settings.GetProperty("cc");
			_EmailOptions.FromEmailAdress = settings.GetProperty("from");
			_EmailOptions.SMTPServer = settings.GetProperty("server");
			_EmailOptions.SMTPServerPort = settings.GetProperty("port");
			_EmailOptions.SMTPUser = settings.GetProperty("username");
			// Read through the encrypted accessor, matching SetEncryptProperty in
			// SaveEmailOptions.
			_EmailOptions.SMTPPassword = settings.GetEncryptProperty("password");
			_EmailOptions.SMTPRequiresAuth = settings.GetProperty("isSMTP")=="1";
			_EmailOptions.ReportFormat = Convert.ToInt32(
				settings.GetProperty("format")
				);
      
		}

		/// <summary>
		/// Writes every field even when the override is off; a later load ignores them because
		/// "isUsed" is not "1".
		/// </summary>
		private void SaveFolderOptions(WizardData wizData)
		{
			wizData.ScheduleSettings.SetScheduledWorkingNode("folder");
			wizData.ScheduleSettings.SetProperty("isUsed", _FolderOptions.OverrideFolderOptions ? "1" : "0");
			wizData.ScheduleSettings.SetProperty("folder", _FolderOptions.Folder);
			wizData.ScheduleSettings.SetProperty("format", _FolderOptions.ReportFormat.ToString());
		}
		private void SaveEmailOptions(WizardData wizData)
		{
			wizData.ScheduleSettings.SetScheduledWorkingNode("email");
			wizData.ScheduleSettings.SetProperty("isUsed", _EmailOptions.OverrideEmail ? "1" : "0");
			wizData.ScheduleSettings.SetProperty("to", _EmailOptions.ToEmailAdress);
			wizData.ScheduleSettings.SetProperty("cc", _EmailOptions.CCEmailAdress);
			wizData.ScheduleSettings.SetProperty("from", _EmailOptions.FromEmailAdress);
			wizData.ScheduleSettings.SetProperty("server", _EmailOptions.SMTPServer);
			wizData.ScheduleSettings.SetProperty("port", _EmailOptions.SMTPServerPort);
			wizData.ScheduleSettings.SetProperty("username", _EmailOptions.SMTPUser);
			wizData.ScheduleSettings.SetEncryptProperty("password", _EmailOptions.SMTPPassword);
			wizData.ScheduleSettings.SetProperty("isSMTP", _EmailOptions.SMTPRequiresAuth ? "1" : "0");
			wizData.ScheduleSettings.SetProperty("format", _EmailOptions.ReportFormat.ToString());
		}
		#endregion

    #region Events

		/// <summary>
		/// Keeps the storage settings button enabled only while export is checked.
		/// </summary>
		private void chkExport_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkExport.Checked == false)
				btnStorageSettings.Enabled=false;
			else
				btnStorageSettings.Enabled=true;
		}

		/// <summary>
		/// Keeps the email settings button enabled only while sending mail is checked.
		/// </summary>
		private void chkMail_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkMail.Checked == false)
				btnEmailSettings.Enabled=false;
			else
				btnEmailSettings.Enabled=true;		
		}
    #endregion
	}
}
