/*
 * Wizard page where the user chooses when a report is generated: once at a date and time, or
 * repeatedly every N minutes, hours or days from a start date and time. InitializePage reads the
 * Strings and Data properties, so both must be set before it runs. It fills the captions and, when
 * an existing schedule is being edited, loads that schedule's values into the controls.
 * ValidateData checks the interval and warns about times already past, and SaveScheduleData writes
 * the choice back to the schedule settings. UpdateDialog, also run by both radio button handlers,
 * enables only the controls of the selected mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Globalization;

namespace Reporter.CustomReports
{
	internal class ScheduledTimePage : System.Windows.Forms.UserControl, IWizardPage
	{
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Label lblCheckDescription;
		private System.Windows.Forms.Label lblCheckTitle;
		private System.Windows.Forms.PictureBox pictureTop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.RadioButton rbGenerateOnce;
		private System.Windows.Forms.RadioButton rbGenerateEvery;
		private System.Windows.Forms.DateTimePicker dtData;
		private System.Windows.Forms.DateTimePicker dtTime;
		private System.Windows.Forms.DateTimePicker dtStartTime;
		private System.Windows.Forms.DateTimePicker dtStartDate;
		private System.Windows.Forms.TextBox edInterval;
		private System.Windows.Forms.ComboBox cbIntervalUnit;
		private System.Windows.Forms.Label lblDateTime;
		private System.Windows.Forms.Label lblStartDateTime;
		private System.Windows.Forms.Label lblInterval;

		private System.ComponentModel.IContainer components;

		private reporterCRMI.ResStrings	_Strings = null;
		/// <summary>
		/// Set on the first InitializePage call so that later calls return at once and leave
		/// whatever the user has entered in the controls.
		/// </summary>
		private bool _IsInitialized = false;
		private WizardData _Data = null;

		public ScheduledTimePage()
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
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduledTimePage));
			this.panelTop = new System.Windows.Forms.Panel();
			this.lblCheckDescription = new System.Windows.Forms.Label();
			this.lblCheckTitle = new System.Windows.Forms.Label();
			this.pictureTop = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.rbGenerateOnce = new System.Windows.Forms.RadioButton();
			this.lblDateTime = new System.Windows.Forms.Label();
			this.dtData = new System.Windows.Forms.DateTimePicker();
			this.dtTime = new System.Windows.Forms.DateTimePicker();
			this.dtStartTime = new System.Windows.Forms.DateTimePicker();
			this.dtStartDate = new System.Windows.Forms.DateTimePicker();
			this.lblStartDateTime = new System.Windows.Forms.Label();
			this.rbGenerateEvery = new System.Windows.Forms.RadioButton();
			this.lblInterval = new System.Windows.Forms.Label();
			this.edInterval = new System.Windows.Forms.TextBox();
			this.cbIntervalUnit = new System.Windows.Forms.ComboBox();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.AccessibleDescription = resources.GetString("panelTop.AccessibleDescription");
			this.panelTop.AccessibleName = resources.GetString("panelTop.AccessibleName");
			this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelTop.Anchor")));
			this.panelTop.AutoScroll = ((bool)(resources.GetObject("panelTop.AutoScroll")));
			this.panelTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelTop.AutoScrollMargin")));
			this.panelTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelTop.AutoScrollMinSize")));
			this.panelTop.BackColor = System.Drawing.Color.White;
			this.panelTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelTop.BackgroundImage")));
			this.panelTop.Controls.Add(this.lblCheckDescription);
			this.panelTop.Controls.Add(this.lblCheckTitle);
			this.panelTop.Controls.Add(this.pictureTop);
			this.panelTop.Controls.Add(this.label1);
			this.panelTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelTop.Dock")));
			this.panelTop.Enabled = ((bool)(resources.GetObject("panelTop.Enabled")));
			this.panelTop.Font = ((System.Drawing.Font)(resources.GetObject("panelTop.Font")));
			this.panelTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelTop.ImeMode")));
			this.panelTop.Location = ((System.Drawing.Point)(resources.GetObject("panelTop.Location")));
			this.panelTop.Name = "panelTop";
			this.panelTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelTop.RightToLeft")));
			this.panelTop.Size = ((System.Drawing.Size)(resources.GetObject("panelTop.Size")));
			this.panelTop.TabIndex = ((int)(resources.GetObject("panelTop.TabIndex")));
			this.panelTop.Text = resources.GetString("panelTop.Text");
			this.panelTop.Visible = ((bool)(resources.GetObject("panelTop.Visible")));
			// 
			// lblCheckDescription
			// 
			this.lblCheckDescription.AccessibleDescription = resources.GetString("lblCheckDescription.AccessibleDescription");
			this.lblCheckDescription.AccessibleName = resources.GetString("lblCheckDescription.AccessibleName");
			this.lblCheckDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCheckDescription.Anchor")));
			this.lblCheckDescription.AutoSize = ((bool)(resources.GetObject("lblCheckDescription.AutoSize")));
			this.lblCheckDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCheckDescription.Dock")));
			this.lblCheckDescription.Enabled = ((bool)(resources.GetObject("lblCheckDescription.Enabled")));
			this.lblCheckDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCheckDescription.Font = ((System.Drawing.Font)(resources.GetObject("lblCheckDescription.Font")));
			this.lblCheckDescription.Image = ((System.Drawing.Image)(resources.GetObject("lblCheckDescription.Image")));
			this.lblCheckDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCheckDescription.ImageAlign")));
			this.lblCheckDescription.ImageIndex = ((int)(resources.GetObject("lblCheckDescription.ImageIndex")));
			this.lblCheckDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCheckDescription.ImeMode")));
			this.lblCheckDescription.Location = ((System.Drawing.Point)(resources.GetObject("lblCheckDescription.Location")));
			this.lblCheckDescription.Name = "lblCheckDescription";
			this.lblCheckDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCheckDescription.RightToLeft")));
			this.lblCheckDescription.Size = ((System.Drawing.Size)(resources.GetObject("lblCheckDescription.Size")));
			this.lblCheckDescription.TabIndex = ((int)(resources.GetObject("lblCheckDescription.TabIndex")));
			this.lblCheckDescription.Text = resources.GetString("lblCheckDescription.Text");
			this.lblCheckDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCheckDescription.TextAlign")));
			this.lblCheckDescription.Visible = ((bool)(resources.GetObject("lblCheckDescription.Visible")));
			// 
			// lblCheckTitle
			// 
			this.lblCheckTitle.AccessibleDescription = resources.GetString("lblCheckTitle.AccessibleDescription");
			this.lblCheckTitle.AccessibleName = resources.GetString("lblCheckTitle.AccessibleName");
			this.lblCheckTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCheckTitle.Anchor")));
			this.lblCheckTitle.AutoSize = ((bool)(resources.GetObject("lblCheckTitle.AutoSize")));
			this.lblCheckTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCheckTitle.Dock")));
			this.lblCheckTitle.Enabled = ((bool)(resources.GetObject("lblCheckTitle.Enabled")));
			this.lblCheckTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCheckTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblCheckTitle.Font")));
			this.lblCheckTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblCheckTitle.Image")));
			this.lblCheckTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCheckTitle.ImageAlign")));
			this.lblCheckTitle.ImageIndex = ((int)(resources.GetObject("lblCheckTitle.ImageIndex")));
			this.lblCheckTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCheckTitle.ImeMode")));
			this.lblCheckTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblCheckTitle.Location")));
			this.lblCheckTitle.Name = "lblCheckTitle";
			this.lblCheckTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCheckTitle.RightToLeft")));
			this.lblCheckTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblCheckTitle.Size")));
			this.lblCheckTitle.TabIndex = ((int)(resources.GetObject("lblCheckTitle.TabIndex")));
			this.lblCheckTitle.Text = resources.GetString("lblCheckTitle.Text");
			this.lblCheckTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCheckTitle.TextAlign")));
			this.lblCheckTitle.Visible = ((bool)(resources.GetObject("lblCheckTitle.Visible")));
			// 
			// pictureTop
			// 
			this.pictureTop.AccessibleDescription = resources.GetString("pictureTop.AccessibleDescription");
			this.pictureTop.AccessibleName = resources.GetString("pictureTop.AccessibleName");
			this.pictureTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureTop.Anchor")));
			this.pictureTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureTop.BackgroundImage")));
			this.pictureTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureTop.Dock")));
			this.pictureTop.Enabled = ((bool)(resources.GetObject("pictureTop.Enabled")));
			this.pictureTop.Font = ((System.Drawing.Font)(resources.GetObject("pictureTop.Font")));
			this.pictureTop.Image = ((System.Drawing.Image)(resources.GetObject("pictureTop.Image")));
			this.pictureTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureTop.ImeMode")));
			this.pictureTop.Location = ((System.Drawing.Point)(resources.GetObject("pictureTop.Location")));
			this.pictureTop.Name = "pictureTop";
			this.pictureTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureTop.RightToLeft")));
			this.pictureTop.Size = ((System.Drawing.Size)(resources.GetObject("pictureTop.Size")));
			this.pictureTop.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureTop.SizeMode")));
			this.pictureTop.TabIndex = ((int)(resources.GetObject("pictureTop.TabIndex")));
			this.pictureTop.TabStop = false;
			this.pictureTop.Text = resources.GetString("pictureTop.Text");
			this.pictureTop.Visible = ((bool)(resources.GetObject("pictureTop.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// imageList
			// 
			this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// rbGenerateOnce
			// 
			this.rbGenerateOnce.AccessibleDescription = resources.GetString("rbGenerateOnce.AccessibleDescription");
			this.rbGenerateOnce.AccessibleName = resources.GetString("rbGenerateOnce.AccessibleName");
			this.rbGenerateOnce.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbGenerateOnce.Anchor")));
			this.rbGenerateOnce.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbGenerateOnce.Appearance")));
			this.rbGenerateOnce.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbGenerateOnce.BackgroundImage")));
			this.rbGenerateOnce.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateOnce.CheckAlign")));
			this.rbGenerateOnce.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbGenerateOnce.Dock")));
			this.rbGenerateOnce.Enabled = ((bool)(resources.GetObject("rbGenerateOnce.Enabled")));
			this.rbGenerateOnce.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbGenerateOnce.FlatStyle")));
			this.rbGenerateOnce.Font = ((System.Drawing.Font)(resources.GetObject("rbGenerateOnce.Font")));
			this.rbGenerateOnce.Image = ((System.Drawing.Image)(resources.GetObject("rbGenerateOnce.Image")));
			this.rbGenerateOnce.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateOnce.ImageAlign")));
			this.rbGenerateOnce.ImageIndex = ((int)(resources.GetObject("rbGenerateOnce.ImageIndex")));
			this.rbGenerateOnce.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbGenerateOnce.ImeMode")));
			this.rbGenerateOnce.Location = ((System.Drawing.Point)(resources.GetObject("rbGenerateOnce.Location")));
			this.rbGenerateOnce.Name = "rbGenerateOnce";
			this.rbGenerateOnce.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbGenerateOnce.RightToLeft")));
			this.rbGenerateOnce.Size = ((System.Drawing.Size)(resources.GetObject("rbGenerateOnce.Size")));
			this.rbGenerateOnce.TabIndex = ((int)(resources.GetObject("rbGenerateOnce.TabIndex")));
			this.rbGenerateOnce.Text = resources.GetString("rbGenerateOnce.Text");
			this.rbGenerateOnce.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateOnce.TextAlign")));
			this.rbGenerateOnce.Visible = ((bool)(resources.GetObject("rbGenerateOnce.Visible")));
			this.rbGenerateOnce.CheckedChanged += new System.EventHandler(this.rbGenerateOnce_CheckedChanged);
			// 
			// lblDateTime
			// 
			this.lblDateTime.AccessibleDescription = resources.GetString("lblDateTime.AccessibleDescription");
			this.lblDateTime.AccessibleName = resources.GetString("lblDateTime.AccessibleName");
			this.lblDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDateTime.Anchor")));
			this.lblDateTime.AutoSize = ((bool)(resources.GetObject("lblDateTime.AutoSize")));
			this.lblDateTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDateTime.Dock")));
			this.lblDateTime.Enabled = ((bool)(resources.GetObject("lblDateTime.Enabled")));
			this.lblDateTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDateTime.Font = ((System.Drawing.Font)(resources.GetObject("lblDateTime.Font")));
			this.lblDateTime.Image = ((System.Drawing.Image)(resources.GetObject("lblDateTime.Image")));
			this.lblDateTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDateTime.ImageAlign")));
			this.lblDateTime.ImageIndex = ((int)(resources.GetObject("lblDateTime.ImageIndex")));
			this.lblDateTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDateTime.ImeMode")));
			this.lblDateTime.Location = ((System.Drawing.Point)(resources.GetObject("lblDateTime.Location")));
			this.lblDateTime.Name = "lblDateTime";
			this.lblDateTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDateTime.RightToLeft")));
			this.lblDateTime.Size = ((System.Drawing.Size)(resources.GetObject("lblDateTime.Size")));
			this.lblDateTime.TabIndex = ((int)(resources.GetObject("lblDateTime.TabIndex")));
			this.lblDateTime.Text = resources.GetString("lblDateTime.Text");
			this.lblDateTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDateTime.TextAlign")));
			this.lblDateTime.Visible = ((bool)(resources.GetObject("lblDateTime.Visible")));
			// 
			// dtData
			// 
			this.dtData.AccessibleDescription = resources.GetString("dtData.AccessibleDescription");
			this.dtData.AccessibleName = resources.GetString("dtData.AccessibleName");
			this.dtData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtData.Anchor")));
			this.dtData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtData.BackgroundImage")));
			this.dtData.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtData.CalendarFont")));
			this.dtData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtData.Dock")));
			this.dtData.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtData.DropDownAlign")));
			this.dtData.Enabled = ((bool)(resources.GetObject("dtData.Enabled")));
			this.dtData.Font = ((System.Drawing.Font)(resources.GetObject("dtData.Font")));
			this.dtData.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtData.ImeMode")));
			this.dtData.Location = ((System.Drawing.Point)(resources.GetObject("dtData.Location")));
			this.dtData.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtData.Name = "dtData";
			this.dtData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtData.RightToLeft")));
			this.dtData.Size = ((System.Drawing.Size)(resources.GetObject("dtData.Size")));
			this.dtData.TabIndex = ((int)(resources.GetObject("dtData.TabIndex")));
			this.dtData.Visible = ((bool)(resources.GetObject("dtData.Visible")));
			// 
			// dtTime
			// 
			this.dtTime.AccessibleDescription = resources.GetString("dtTime.AccessibleDescription");
			this.dtTime.AccessibleName = resources.GetString("dtTime.AccessibleName");
			this.dtTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtTime.Anchor")));
			this.dtTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtTime.BackgroundImage")));
			this.dtTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtTime.CalendarFont")));
			this.dtTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtTime.Dock")));
			this.dtTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtTime.DropDownAlign")));
			this.dtTime.Enabled = ((bool)(resources.GetObject("dtTime.Enabled")));
			this.dtTime.Font = ((System.Drawing.Font)(resources.GetObject("dtTime.Font")));
			this.dtTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtTime.ImeMode")));
			this.dtTime.Location = ((System.Drawing.Point)(resources.GetObject("dtTime.Location")));
			this.dtTime.Name = "dtTime";
			this.dtTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtTime.RightToLeft")));
			this.dtTime.ShowUpDown = true;
			this.dtTime.Size = ((System.Drawing.Size)(resources.GetObject("dtTime.Size")));
			this.dtTime.TabIndex = ((int)(resources.GetObject("dtTime.TabIndex")));
			this.dtTime.Visible = ((bool)(resources.GetObject("dtTime.Visible")));
			// 
			// dtStartTime
			// 
			this.dtStartTime.AccessibleDescription = resources.GetString("dtStartTime.AccessibleDescription");
			this.dtStartTime.AccessibleName = resources.GetString("dtStartTime.AccessibleName");
			this.dtStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtStartTime.Anchor")));
			this.dtStartTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtStartTime.BackgroundImage")));
			this.dtStartTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtStartTime.CalendarFont")));
			this.dtStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtStartTime.Dock")));
			this.dtStartTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtStartTime.DropDownAlign")));
			this.dtStartTime.Enabled = ((bool)(resources.GetObject("dtStartTime.Enabled")));
			this.dtStartTime.Font = ((System.Drawing.Font)(resources.GetObject("dtStartTime.Font")));
			this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtStartTime.ImeMode")));
			this.dtStartTime.Location = ((System.Drawing.Point)(resources.GetObject("dtStartTime.Location")));
			this.dtStartTime.Name = "dtStartTime";
			this.dtStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtStartTime.RightToLeft")));
			this.dtStartTime.ShowUpDown = true;
			this.dtStartTime.Size = ((System.Drawing.Size)(resources.GetObject("dtStartTime.Size")));
			this.dtStartTime.TabIndex = ((int)(resources.GetObject("dtStartTime.TabIndex")));
			this.dtStartTime.Visible = ((bool)(resources.GetObject("dtStartTime.Visible")));
			// 
			// dtStartDate
			// 
			this.dtStartDate.AccessibleDescription = resources.GetString("dtStartDate.AccessibleDescription");
			this.dtStartDate.AccessibleName = resources.GetString("dtStartDate.AccessibleName");
			this.dtStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtStartDate.Anchor")));
			this.dtStartDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtStartDate.BackgroundImage")));
			this.dtStartDate.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtStartDate.CalendarFont")));
			this.dtStartDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtStartDate.Dock")));
			this.dtStartDate.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtStartDate.DropDownAlign")));
			this.dtStartDate.Enabled = ((bool)(resources.GetObject("dtStartDate.Enabled")));
			this.dtStartDate.Font = ((System.Drawing.Font)(resources.GetObject("dtStartDate.Font")));
			this.dtStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtStartDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtStartDate.ImeMode")));
			this.dtStartDate.Location = ((System.Drawing.Point)(resources.GetObject("dtStartDate.Location")));
			this.dtStartDate.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtStartDate.Name = "dtStartDate";
			this.dtStartDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtStartDate.RightToLeft")));
			this.dtStartDate.Size = ((System.Drawing.Size)(resources.GetObject("dtStartDate.Size")));
			this.dtStartDate.TabIndex = ((int)(resources.GetObject("dtStartDate.TabIndex")));
			this.dtStartDate.Visible = ((bool)(resources.GetObject("dtStartDate.Visible")));
			// 
			// lblStartDateTime
			// 
			this.lblStartDateTime.AccessibleDescription = resources.GetString("lblStartDateTime.AccessibleDescription");
			this.lblStartDateTime.AccessibleName = resources.GetString("lblStartDateTime.AccessibleName");
			this.lblStartDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStartDateTime.Anchor")));
			this.lblStartDateTime.AutoSize = ((bool)(resources.GetObject("lblStartDateTime.AutoSize")));
			this.lblStartDateTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStartDateTime.Dock")));
			this.lblStartDateTime.Enabled = ((bool)(resources.GetObject("lblStartDateTime.Enabled")));
			this.lblStartDateTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblStartDateTime.Font = ((System.Drawing.Font)(resources.GetObject("lblStartDateTime.Font")));
			this.lblStartDateTime.Image = ((System.Drawing.Image)(resources.GetObject("lblStartDateTime.Image")));
			this.lblStartDateTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartDateTime.ImageAlign")));
			this.lblStartDateTime.ImageIndex = ((int)(resources.GetObject("lblStartDateTime.ImageIndex")));
			this.lblStartDateTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStartDateTime.ImeMode")));
			this.lblStartDateTime.Location = ((System.Drawing.Point)(resources.GetObject("lblStartDateTime.Location")));
			this.lblStartDateTime.Name = "lblStartDateTime";
			this.lblStartDateTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStartDateTime.RightToLeft")));
			this.lblStartDateTime.Size = ((System.Drawing.Size)(resources.GetObject("lblStartDateTime.Size")));
			this.lblStartDateTime.TabIndex = ((int)(resources.GetObject("lblStartDateTime.TabIndex")));
			this.lblStartDateTime.Text = resources.GetString("lblStartDateTime.Text");
			this.lblStartDateTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartDateTime.TextAlign")));
			this.lblStartDateTime.Visible = ((bool)(resources.GetObject("lblStartDateTime.Visible")));
			// 
			// rbGenerateEvery
			// 
			this.rbGenerateEvery.AccessibleDescription = resources.GetString("rbGenerateEvery.AccessibleDescription");
			this.rbGenerateEvery.AccessibleName = resources.GetString("rbGenerateEvery.AccessibleName");
			this.rbGenerateEvery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbGenerateEvery.Anchor")));
			this.rbGenerateEvery.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbGenerateEvery.Appearance")));
			this.rbGenerateEvery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbGenerateEvery.BackgroundImage")));
			this.rbGenerateEvery.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateEvery.CheckAlign")));
			this.rbGenerateEvery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbGenerateEvery.Dock")));
			this.rbGenerateEvery.Enabled = ((bool)(resources.GetObject("rbGenerateEvery.Enabled")));
			this.rbGenerateEvery.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbGenerateEvery.FlatStyle")));
			this.rbGenerateEvery.Font = ((System.Drawing.Font)(resources.GetObject("rbGenerateEvery.Font")));
			this.rbGenerateEvery.Image = ((System.Drawing.Image)(resources.GetObject("rbGenerateEvery.Image")));
			this.rbGenerateEvery.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateEvery.ImageAlign")));
			this.rbGenerateEvery.ImageIndex = ((int)(resources.GetObject("rbGenerateEvery.ImageIndex")));
			this.rbGenerateEvery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbGenerateEvery.ImeMode")));
			this.rbGenerateEvery.Location = ((System.Drawing.Point)(resources.GetObject("rbGenerateEvery.Location")));
			this.rbGenerateEvery.Name = "rbGenerateEvery";
			this.rbGenerateEvery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbGenerateEvery.RightToLeft")));
			this.rbGenerateEvery.Size = ((System.Drawing.Size)(resources.GetObject("rbGenerateEvery.Size")));
			this.rbGenerateEvery.TabIndex = ((int)(resources.GetObject("rbGenerateEvery.TabIndex")));
			this.rbGenerateEvery.Text = resources.GetString("rbGenerateEvery.Text");
			this.rbGenerateEvery.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbGenerateEvery.TextAlign")));
			this.rbGenerateEvery.Visible = ((bool)(resources.GetObject("rbGenerateEvery.Visible")));
			this.rbGenerateEvery.CheckedChanged += new System.EventHandler(this.rbGenerateEvery_CheckedChanged);
			// 
			// lblInterval
			// 
			this.lblInterval.AccessibleDescription = resources.GetString("lblInterval.AccessibleDescription");
			this.lblInterval.AccessibleName = resources.GetString("lblInterval.AccessibleName");
			this.lblInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInterval.Anchor")));
			this.lblInterval.AutoSize = ((bool)(resources.GetObject("lblInterval.AutoSize")));
			this.lblInterval.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInterval.Dock")));
			this.lblInterval.Enabled = ((bool)(resources.GetObject("lblInterval.Enabled")));
			this.lblInterval.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblInterval.Font = ((System.Drawing.Font)(resources.GetObject("lblInterval.Font")));
			this.lblInterval.Image = ((System.Drawing.Image)(resources.GetObject("lblInterval.Image")));
			this.lblInterval.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInterval.ImageAlign")));
			this.lblInterval.ImageIndex = ((int)(resources.GetObject("lblInterval.ImageIndex")));
			this.lblInterval.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInterval.ImeMode")));
			this.lblInterval.Location = ((System.Drawing.Point)(resources.GetObject("lblInterval.Location")));
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInterval.RightToLeft")));
			this.lblInterval.Size = ((System.Drawing.Size)(resources.GetObject("lblInterval.Size")));
			this.lblInterval.TabIndex = ((int)(resources.GetObject("lblInterval.TabIndex")));
			this.lblInterval.Text = resources.GetString("lblInterval.Text");
			this.lblInterval.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInterval.TextAlign")));
			this.lblInterval.Visible = ((bool)(resources.GetObject("lblInterval.Visible")));
			// 
			// edInterval
			// 
			this.edInterval.AccessibleDescription = resources.GetString("edInterval.AccessibleDescription");
			this.edInterval.AccessibleName = resources.GetString("edInterval.AccessibleName");
			this.edInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("edInterval.Anchor")));
			this.edInterval.AutoSize = ((bool)(resources.GetObject("edInterval.AutoSize")));
			this.edInterval.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("edInterval.BackgroundImage")));
			this.edInterval.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("edInterval.Dock")));
			this.edInterval.Enabled = ((bool)(resources.GetObject("edInterval.Enabled")));
			this.edInterval.Font = ((System.Drawing.Font)(resources.GetObject("edInterval.Font")));
			this.edInterval.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("edInterval.ImeMode")));
			this.edInterval.Location = ((System.Drawing.Point)(resources.GetObject("edInterval.Location")));
			this.edInterval.MaxLength = ((int)(resources.GetObject("edInterval.MaxLength")));
			this.edInterval.Multiline = ((bool)(resources.GetObject("edInterval.Multiline")));
			this.edInterval.Name = "edInterval";
			this.edInterval.PasswordChar = ((char)(resources.GetObject("edInterval.PasswordChar")));
			this.edInterval.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("edInterval.RightToLeft")));
			this.edInterval.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("edInterval.ScrollBars")));
			this.edInterval.Size = ((System.Drawing.Size)(resources.GetObject("edInterval.Size")));
			this.edInterval.TabIndex = ((int)(resources.GetObject("edInterval.TabIndex")));
			this.edInterval.Text = resources.GetString("edInterval.Text");
			this.edInterval.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("edInterval.TextAlign")));
			this.edInterval.Visible = ((bool)(resources.GetObject("edInterval.Visible")));
			this.edInterval.WordWrap = ((bool)(resources.GetObject("edInterval.WordWrap")));
			// 
			// cbIntervalUnit
			// 
			this.cbIntervalUnit.AccessibleDescription = resources.GetString("cbIntervalUnit.AccessibleDescription");
			this.cbIntervalUnit.AccessibleName = resources.GetString("cbIntervalUnit.AccessibleName");
			this.cbIntervalUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbIntervalUnit.Anchor")));
			this.cbIntervalUnit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbIntervalUnit.BackgroundImage")));
			this.cbIntervalUnit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbIntervalUnit.Dock")));
			this.cbIntervalUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIntervalUnit.Enabled = ((bool)(resources.GetObject("cbIntervalUnit.Enabled")));
			this.cbIntervalUnit.Font = ((System.Drawing.Font)(resources.GetObject("cbIntervalUnit.Font")));
			this.cbIntervalUnit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbIntervalUnit.ImeMode")));
			this.cbIntervalUnit.IntegralHeight = ((bool)(resources.GetObject("cbIntervalUnit.IntegralHeight")));
			this.cbIntervalUnit.ItemHeight = ((int)(resources.GetObject("cbIntervalUnit.ItemHeight")));
			this.cbIntervalUnit.Items.AddRange(new object[] {
																resources.GetString("cbIntervalUnit.Items"),
																resources.GetString("cbIntervalUnit.Items1"),
																resources.GetString("cbIntervalUnit.Items2")});
			this.cbIntervalUnit.Location = ((System.Drawing.Point)(resources.GetObject("cbIntervalUnit.Location")));
			this.cbIntervalUnit.MaxDropDownItems = ((int)(resources.GetObject("cbIntervalUnit.MaxDropDownItems")));
			this.cbIntervalUnit.MaxLength = ((int)(resources.GetObject("cbIntervalUnit.MaxLength")));
			this.cbIntervalUnit.Name = "cbIntervalUnit";
			this.cbIntervalUnit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbIntervalUnit.RightToLeft")));
			this.cbIntervalUnit.Size = ((System.Drawing.Size)(resources.GetObject("cbIntervalUnit.Size")));
			this.cbIntervalUnit.TabIndex = ((int)(resources.GetObject("cbIntervalUnit.TabIndex")));
			this.cbIntervalUnit.Text = resources.GetString("cbIntervalUnit.Text");
			this.cbIntervalUnit.Visible = ((bool)(resources.GetObject("cbIntervalUnit.Visible")));
			// 
			// ScheduledTimePage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.cbIntervalUnit);
			this.Controls.Add(this.edInterval);
			this.Controls.Add(this.lblInterval);
			this.Controls.Add(this.dtStartTime);
			this.Controls.Add(this.dtStartDate);
			this.Controls.Add(this.lblStartDateTime);
			this.Controls.Add(this.rbGenerateEvery);
			this.Controls.Add(this.dtTime);
			this.Controls.Add(this.dtData);
			this.Controls.Add(this.lblDateTime);
			this.Controls.Add(this.rbGenerateOnce);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panelTop);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ScheduledTimePage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region IWizardPage methods
		public int InitializePage()
		{
			if(_IsInitialized)
				return 1;

			// Set before the try block, so a failed initialization is not retried on the next
			// call.
			_IsInitialized = true;

			try
			{
				lblCheckTitle.Text		= Strings.GetString("IDS_WIZARDSCHED_TITLE");
				lblCheckDescription.Text = Strings.GetString("IDS_WIZARDSCHED_HEADER1");
				label2.Text				= Strings.GetString("IDS_WIZARDSCHED_HEADER2");

				rbGenerateOnce.Text		= Strings.GetString("IDS_WIZARDSCHED_ONCE");
				lblDateTime.Text		= Strings.GetString("IDS_WIZARDSCHED_DATE");

				rbGenerateEvery.Text	= Strings.GetString("IDS_WIZARDSCHED_EVERY");
				lblInterval.Text		= Strings.GetString("IDS_WIZARDSCHED_INTERVAL");
				lblStartDateTime.Text	= Strings.GetString("IDS_WIZARDSCHED_START");

				if(_Data.Type == WizardType.EditScheduleReport)
				{
					// Selects the schedule entry by ScheduleId; GetProperty reads from that entry,
					// so this must come first. SaveScheduleData follows the same order.
					_Data.ScheduleSettings.MoveToReport(_Data.ScheduleId);

					rbGenerateOnce.Checked	= (_Data.ScheduleSettings.GetProperty("onetime") == "1");
					rbGenerateEvery.Checked = (_Data.ScheduleSettings.GetProperty("every")   == "1");

					// The date is stored as an OLE Automation date number and parsed with en-US
					// rules whatever the user's culture. For example, "2.5" becomes 1 January 1900
					// at 12:00.
					DateTime date = DateTime.FromOADate(Convert.ToDouble(_Data.ScheduleSettings.GetProperty("date"), new CultureInfo("en-US", false)));

					if(rbGenerateEvery.Checked)
					{
						edInterval.Text			= _Data.ScheduleSettings.GetProperty("cuantum");
						// The stored unit is the combo index: 0 minutes, 1 hours, 2 days. An
						// unparsable value throws and is handled by the catch below.
						cbIntervalUnit.SelectedIndex = Convert.ToInt32(_Data.ScheduleSettings.GetProperty("unit"));
						dtStartDate.Value	= date;
						dtStartTime.Value	= date;
						// The picker of the mode not in use gets now plus ten minutes, so
						// switching modes shows a near future time.
						dtTime.Value		= System.DateTime.Now.AddMinutes(10);
					}
					else
					{
						dtData.Value		= date;
						dtTime.Value		= date;
						dtStartTime.Value	= System.DateTime.Now.AddMinutes(10);
					}
				}
				else
				{
					dtTime.Value		= System.DateTime.Now.AddMinutes(10);
					dtStartTime.Value	= System.DateTime.Now.AddMinutes(10);
				}

				// Runs after the radio buttons are set, so a schedule that has neither flag set
				// falls back to Once, and an unset unit becomes hours.
				UpdateDialog();
			}
			catch(Exception e)
			{
				// Errors are logged and -1 is returned. The initialized flag stays set.
				LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.ERROR, e.Message);
				return -1;
			}

			return 1;
		}

		public reporterCRMI.ResStrings Strings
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

		public bool ValidateData()
		{
			// intervals
			if(rbGenerateEvery.Checked)
			{
				bool bCheck = true;

				try
				{
					// minute | hour | day
					int cuantum = Convert.ToInt32(edInterval.Text);

					// Allowed ranges are minutes 15–59, hours 1–23 and days 1–365. For example,
					// "10" with minutes fails, and "abc" throws a FormatException and also fails.
					if(cbIntervalUnit.SelectedIndex == 0)
					{
						if(cuantum < 15 || cuantum > 59)
							bCheck = false;
					}
					else if(cbIntervalUnit.SelectedIndex == 1)
					{
						if(cuantum < 1 || cuantum > 23)
							bCheck = false;
					}
					else if(cbIntervalUnit.SelectedIndex == 2)
					{
						if(cuantum < 1 || cuantum > 365)
							bCheck = false;
					}
				}
				catch(Exception)
				{
					bCheck = false;
				}

				if(!bCheck)
				{
					System.Windows.Forms.MessageBox.Show(this, _Strings.GetString("IDS_ERROR_INTERVAL"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					edInterval.SelectAll();
					edInterval.Focus();
						
					return false;
				}

				DateTime startDate	= dtStartDate.Value;
				// Combines the day from dtStartDate with the clock time from dtStartTime and drops
				// milliseconds, because each picker carries only one half of the moment.
				DateTime startTime	= new DateTime(startDate.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, dtStartTime.Value.Second, 0);

				// A start time in the past only raises a warning. Answering Yes accepts the time,
				// and No keeps the user on this page.
				if(startTime < System.DateTime.Now)
				{
					DialogResult dlg = System.Windows.Forms.MessageBox.Show(this, _Strings.GetString("IDS_ERROR_SCHEDULETIME_INVALID"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

					if(dlg == DialogResult.No)
					{
						edInterval.SelectAll();
						edInterval.Focus();
						
						return false;
					}
				}
			}

			// once
			if(rbGenerateOnce.Checked)
			{
				DateTime date = dtData.Value;
				DateTime time = new DateTime(date.Year, dtData.Value.Month, dtData.Value.Day, dtTime.Value.Hour, dtTime.Value.Minute, dtTime.Value.Second, 0);

				// Once mode applies the same past-time check to the combined dtData date and
				// dtTime clock.
				if(time.CompareTo(System.DateTime.Now) < 0)
				{
					DialogResult dlg = System.Windows.Forms.MessageBox.Show(this, _Strings.GetString("IDS_ERROR_SCHEDULETIME_INVALID"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

					if(dlg == DialogResult.No)
					{
						dtData.Focus();
						
						return false;
					}
				}
			}

			return true;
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

		public void SaveData(reporterCRMI.Filter filter, WizardData wizData)
		{}
		
		public void SaveScheduleData(WizardData wizData)
		{
			try
			{
				wizData.ScheduleSettings.MoveToReport(wizData.ScheduleId);

				// Both flags are written from the radio buttons, so a saved schedule records which
				// mode was chosen.
				wizData.ScheduleSettings.SetProperty("onetime", rbGenerateOnce.Checked ? "1" : "0");
				wizData.ScheduleSettings.SetProperty("every", rbGenerateEvery.Checked ? "1" : "0");

				// Using en-US gives a '.' decimal separator, which matches the parsing in
				// InitializePage.
				CultureInfo cultInfo = new CultureInfo("en-US",false);

				if(rbGenerateEvery.Checked)
				{
					// The interval is stored as the raw text that ValidateData has already
					// checked.
					wizData.ScheduleSettings.SetProperty("cuantum", edInterval.Text);
					wizData.ScheduleSettings.SetProperty("unit", cbIntervalUnit.SelectedIndex.ToString());

					DateTime time = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, dtStartTime.Value.Second, 0);
					wizData.ScheduleSettings.SetProperty("date", time.ToOADate().ToString(cultInfo));
				}
				else
				{
					DateTime time = new DateTime(dtData.Value.Year, dtData.Value.Month, dtData.Value.Day, dtTime.Value.Hour, dtTime.Value.Minute, dtTime.Value.Second, 0);
					wizData.ScheduleSettings.SetProperty("date", time.ToOADate().ToString(cultInfo));
				}
			}
			catch(Exception e)
			{
				LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.ERROR, e.Message);
				// Rethrows after logging so the caller learns that the save failed.
				throw;
			}
		}
		#endregion

		private void UpdateDialog()
		{
			// Keeps one mode selected. Setting Checked raises CheckedChanged, which re-enters this
			// method with Once already set.
			if(!rbGenerateEvery.Checked && !rbGenerateOnce.Checked)
				rbGenerateOnce.Checked = true;

			dtData.Enabled			= rbGenerateOnce.Checked;
			dtTime.Enabled			= rbGenerateOnce.Checked;
			lblDateTime.Enabled		= rbGenerateOnce.Checked;

			edInterval.Enabled		= rbGenerateEvery.Checked;
			cbIntervalUnit.Enabled	= rbGenerateEvery.Checked;
			dtStartDate.Enabled		= rbGenerateEvery.Checked;
			dtStartTime.Enabled		= rbGenerateEvery.Checked;
			lblInterval.Enabled		= rbGenerateEvery.Checked;
			lblStartDateTime.Enabled = rbGenerateEvery.Checked;

			// Defaults the unit to index 1 (hours) when nothing is selected.
			if(cbIntervalUnit.SelectedIndex == -1)
				cbIntervalUnit.SelectedIndex = 1;
		}

		/// <summary>
		/// Switching modes raises CheckedChanged on both buttons, one unchecking and one checking,
		/// so UpdateDialog runs twice.
		/// </summary>
		private void rbGenerateOnce_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDialog();
		}

		private void rbGenerateEvery_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDialog();
		}
	}
}
