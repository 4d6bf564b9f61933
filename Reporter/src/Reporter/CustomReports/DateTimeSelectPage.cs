/*
 * Wizard page where the user picks a report period in one of four modes: relative (such as today
 * or the last 7 days), a single day, a month of a year, or a from/to date-time range. The host
 * must set Strings and Data first, because InitializePage reads _Data and the Load event calls
 * UpdateDialog, which reads Strings. InitializePage fills the controls with today's values once,
 * then overlays saved settings from a Filter (LoadData) or from schedule settings
 * (LoadScheduleData), depending on the wizard type. Radio changes call UpdateDialog, which
 * localizes the texts and enables only the chosen mode's controls. ValidateData runs on Next, and
 * SaveData or SaveScheduleData write the "tabPeriod" properties back.
 */
namespace Reporter.CustomReports
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
	using reporterCRMI;

	/// <summary>
	/// Wizard page for selecting the report period.
	/// </summary>
	internal class DateTimeSelectPage : System.Windows.Forms.UserControl, IWizardPage
	{
		#region Windows Dialog Variables and Methods

		// This region contains all of the windows elements for the Wizard Page.
		// Any changes done to the layout of the page should be done via the visual layout editor.

		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Label lblCheckDescription;
		private System.Windows.Forms.Label lblCheckTitle;
		private System.Windows.Forms.PictureBox pictureTop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbMonth;
		private System.Windows.Forms.RadioButton rbDay;
		private System.Windows.Forms.RadioButton rbRelative;
		private System.Windows.Forms.RadioButton rbDateRange;
		/// <summary>
		/// Its selected index, not its text, is what gets saved as relativeVal, so the item order
		/// set in UpdateDialog is part of the stored format.
		/// </summary>
		private System.Windows.Forms.ComboBox cbRelative;
		private System.Windows.Forms.DateTimePicker dtDay;
		/// <summary>
		/// Index 0 is January because FillMonthsList adds months 1 to 12 in order; the index is
		/// what is stored as monthMonth.
		/// </summary>
		private System.Windows.Forms.ComboBox cbMonth;
		private System.Windows.Forms.TextBox edYear;
		private System.Windows.Forms.DateTimePicker dtFromDate;
		/// <summary>
		/// Only the hour, minute and second of this picker are used; the date part always comes
		/// from dtFromDate. The same split applies to dtToTime and dtToDate.
		/// </summary>
		private System.Windows.Forms.DateTimePicker dtFromTime;
		private System.Windows.Forms.DateTimePicker dtToTime;
		private System.Windows.Forms.DateTimePicker dtToDate;
		private System.Windows.Forms.Label lblYear;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.Label lblTo;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// InitializeComponent - This method is called by the Visual Editor to create the dialog, add member variables,
		/// attach event handlers and general functionality. Long method but necessity to contain everything.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateTimeSelectPage));
			this.panelTop = new System.Windows.Forms.Panel();
			this.lblCheckDescription = new System.Windows.Forms.Label();
			this.lblCheckTitle = new System.Windows.Forms.Label();
			this.pictureTop = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rbMonth = new System.Windows.Forms.RadioButton();
			this.rbDay = new System.Windows.Forms.RadioButton();
			this.rbRelative = new System.Windows.Forms.RadioButton();
			this.rbDateRange = new System.Windows.Forms.RadioButton();
			this.cbRelative = new System.Windows.Forms.ComboBox();
			this.dtDay = new System.Windows.Forms.DateTimePicker();
			this.cbMonth = new System.Windows.Forms.ComboBox();
			this.lblYear = new System.Windows.Forms.Label();
			this.edYear = new System.Windows.Forms.TextBox();
			this.lblFrom = new System.Windows.Forms.Label();
			this.dtFromDate = new System.Windows.Forms.DateTimePicker();
			this.dtFromTime = new System.Windows.Forms.DateTimePicker();
			this.dtToTime = new System.Windows.Forms.DateTimePicker();
			this.dtToDate = new System.Windows.Forms.DateTimePicker();
			this.lblTo = new System.Windows.Forms.Label();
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
			// rbMonth
			// 
			this.rbMonth.AccessibleDescription = resources.GetString("rbMonth.AccessibleDescription");
			this.rbMonth.AccessibleName = resources.GetString("rbMonth.AccessibleName");
			this.rbMonth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbMonth.Anchor")));
			this.rbMonth.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbMonth.Appearance")));
			this.rbMonth.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbMonth.BackgroundImage")));
			this.rbMonth.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbMonth.CheckAlign")));
			this.rbMonth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbMonth.Dock")));
			this.rbMonth.Enabled = ((bool)(resources.GetObject("rbMonth.Enabled")));
			this.rbMonth.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbMonth.FlatStyle")));
			this.rbMonth.Font = ((System.Drawing.Font)(resources.GetObject("rbMonth.Font")));
			this.rbMonth.Image = ((System.Drawing.Image)(resources.GetObject("rbMonth.Image")));
			this.rbMonth.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbMonth.ImageAlign")));
			this.rbMonth.ImageIndex = ((int)(resources.GetObject("rbMonth.ImageIndex")));
			this.rbMonth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbMonth.ImeMode")));
			this.rbMonth.Location = ((System.Drawing.Point)(resources.GetObject("rbMonth.Location")));
			this.rbMonth.Name = "rbMonth";
			this.rbMonth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbMonth.RightToLeft")));
			this.rbMonth.Size = ((System.Drawing.Size)(resources.GetObject("rbMonth.Size")));
			this.rbMonth.TabIndex = ((int)(resources.GetObject("rbMonth.TabIndex")));
			this.rbMonth.Text = resources.GetString("rbMonth.Text");
			this.rbMonth.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbMonth.TextAlign")));
			this.rbMonth.Visible = ((bool)(resources.GetObject("rbMonth.Visible")));
			this.rbMonth.CheckedChanged += new System.EventHandler(this.DialogChanged);
			// 
			// rbDay
			// 
			this.rbDay.AccessibleDescription = resources.GetString("rbDay.AccessibleDescription");
			this.rbDay.AccessibleName = resources.GetString("rbDay.AccessibleName");
			this.rbDay.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbDay.Anchor")));
			this.rbDay.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbDay.Appearance")));
			this.rbDay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbDay.BackgroundImage")));
			this.rbDay.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDay.CheckAlign")));
			this.rbDay.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbDay.Dock")));
			this.rbDay.Enabled = ((bool)(resources.GetObject("rbDay.Enabled")));
			this.rbDay.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbDay.FlatStyle")));
			this.rbDay.Font = ((System.Drawing.Font)(resources.GetObject("rbDay.Font")));
			this.rbDay.Image = ((System.Drawing.Image)(resources.GetObject("rbDay.Image")));
			this.rbDay.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDay.ImageAlign")));
			this.rbDay.ImageIndex = ((int)(resources.GetObject("rbDay.ImageIndex")));
			this.rbDay.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbDay.ImeMode")));
			this.rbDay.Location = ((System.Drawing.Point)(resources.GetObject("rbDay.Location")));
			this.rbDay.Name = "rbDay";
			this.rbDay.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbDay.RightToLeft")));
			this.rbDay.Size = ((System.Drawing.Size)(resources.GetObject("rbDay.Size")));
			this.rbDay.TabIndex = ((int)(resources.GetObject("rbDay.TabIndex")));
			this.rbDay.Text = resources.GetString("rbDay.Text");
			this.rbDay.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDay.TextAlign")));
			this.rbDay.Visible = ((bool)(resources.GetObject("rbDay.Visible")));
			this.rbDay.CheckedChanged += new System.EventHandler(this.DialogChanged);
			// 
			// rbRelative
			// 
			this.rbRelative.AccessibleDescription = resources.GetString("rbRelative.AccessibleDescription");
			this.rbRelative.AccessibleName = resources.GetString("rbRelative.AccessibleName");
			this.rbRelative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbRelative.Anchor")));
			this.rbRelative.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbRelative.Appearance")));
			this.rbRelative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbRelative.BackgroundImage")));
			this.rbRelative.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbRelative.CheckAlign")));
			this.rbRelative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbRelative.Dock")));
			this.rbRelative.Enabled = ((bool)(resources.GetObject("rbRelative.Enabled")));
			this.rbRelative.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbRelative.FlatStyle")));
			this.rbRelative.Font = ((System.Drawing.Font)(resources.GetObject("rbRelative.Font")));
			this.rbRelative.Image = ((System.Drawing.Image)(resources.GetObject("rbRelative.Image")));
			this.rbRelative.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbRelative.ImageAlign")));
			this.rbRelative.ImageIndex = ((int)(resources.GetObject("rbRelative.ImageIndex")));
			this.rbRelative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbRelative.ImeMode")));
			this.rbRelative.Location = ((System.Drawing.Point)(resources.GetObject("rbRelative.Location")));
			this.rbRelative.Name = "rbRelative";
			this.rbRelative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbRelative.RightToLeft")));
			this.rbRelative.Size = ((System.Drawing.Size)(resources.GetObject("rbRelative.Size")));
			this.rbRelative.TabIndex = ((int)(resources.GetObject("rbRelative.TabIndex")));
			this.rbRelative.Text = resources.GetString("rbRelative.Text");
			this.rbRelative.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbRelative.TextAlign")));
			this.rbRelative.Visible = ((bool)(resources.GetObject("rbRelative.Visible")));
			this.rbRelative.CheckedChanged += new System.EventHandler(this.DialogChanged);
			// 
			// rbDateRange
			// 
			this.rbDateRange.AccessibleDescription = resources.GetString("rbDateRange.AccessibleDescription");
			this.rbDateRange.AccessibleName = resources.GetString("rbDateRange.AccessibleName");
			this.rbDateRange.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbDateRange.Anchor")));
			this.rbDateRange.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbDateRange.Appearance")));
			this.rbDateRange.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbDateRange.BackgroundImage")));
			this.rbDateRange.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDateRange.CheckAlign")));
			this.rbDateRange.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbDateRange.Dock")));
			this.rbDateRange.Enabled = ((bool)(resources.GetObject("rbDateRange.Enabled")));
			this.rbDateRange.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbDateRange.FlatStyle")));
			this.rbDateRange.Font = ((System.Drawing.Font)(resources.GetObject("rbDateRange.Font")));
			this.rbDateRange.Image = ((System.Drawing.Image)(resources.GetObject("rbDateRange.Image")));
			this.rbDateRange.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDateRange.ImageAlign")));
			this.rbDateRange.ImageIndex = ((int)(resources.GetObject("rbDateRange.ImageIndex")));
			this.rbDateRange.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbDateRange.ImeMode")));
			this.rbDateRange.Location = ((System.Drawing.Point)(resources.GetObject("rbDateRange.Location")));
			this.rbDateRange.Name = "rbDateRange";
			this.rbDateRange.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbDateRange.RightToLeft")));
			this.rbDateRange.Size = ((System.Drawing.Size)(resources.GetObject("rbDateRange.Size")));
			this.rbDateRange.TabIndex = ((int)(resources.GetObject("rbDateRange.TabIndex")));
			this.rbDateRange.Text = resources.GetString("rbDateRange.Text");
			this.rbDateRange.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbDateRange.TextAlign")));
			this.rbDateRange.Visible = ((bool)(resources.GetObject("rbDateRange.Visible")));
			this.rbDateRange.CheckedChanged += new System.EventHandler(this.DialogChanged);
			// 
			// cbRelative
			// 
			this.cbRelative.AccessibleDescription = resources.GetString("cbRelative.AccessibleDescription");
			this.cbRelative.AccessibleName = resources.GetString("cbRelative.AccessibleName");
			this.cbRelative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbRelative.Anchor")));
			this.cbRelative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbRelative.BackgroundImage")));
			this.cbRelative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbRelative.Dock")));
			this.cbRelative.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRelative.Enabled = ((bool)(resources.GetObject("cbRelative.Enabled")));
			this.cbRelative.Font = ((System.Drawing.Font)(resources.GetObject("cbRelative.Font")));
			this.cbRelative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbRelative.ImeMode")));
			this.cbRelative.IntegralHeight = ((bool)(resources.GetObject("cbRelative.IntegralHeight")));
			this.cbRelative.ItemHeight = ((int)(resources.GetObject("cbRelative.ItemHeight")));
			this.cbRelative.Items.AddRange(new object[] {
															resources.GetString("cbRelative.Items"),
															resources.GetString("cbRelative.Items1"),
															resources.GetString("cbRelative.Items2"),
															resources.GetString("cbRelative.Items3")});
			this.cbRelative.Location = ((System.Drawing.Point)(resources.GetObject("cbRelative.Location")));
			this.cbRelative.MaxDropDownItems = ((int)(resources.GetObject("cbRelative.MaxDropDownItems")));
			this.cbRelative.MaxLength = ((int)(resources.GetObject("cbRelative.MaxLength")));
			this.cbRelative.Name = "cbRelative";
			this.cbRelative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbRelative.RightToLeft")));
			this.cbRelative.Size = ((System.Drawing.Size)(resources.GetObject("cbRelative.Size")));
			this.cbRelative.TabIndex = ((int)(resources.GetObject("cbRelative.TabIndex")));
			this.cbRelative.Text = resources.GetString("cbRelative.Text");
			this.cbRelative.Visible = ((bool)(resources.GetObject("cbRelative.Visible")));
			// 
			// dtDay
			// 
			this.dtDay.AccessibleDescription = resources.GetString("dtDay.AccessibleDescription");
			this.dtDay.AccessibleName = resources.GetString("dtDay.AccessibleName");
			this.dtDay.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtDay.Anchor")));
			this.dtDay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtDay.BackgroundImage")));
			this.dtDay.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtDay.CalendarFont")));
			this.dtDay.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtDay.Dock")));
			this.dtDay.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtDay.DropDownAlign")));
			this.dtDay.Enabled = ((bool)(resources.GetObject("dtDay.Enabled")));
			this.dtDay.Font = ((System.Drawing.Font)(resources.GetObject("dtDay.Font")));
			this.dtDay.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtDay.ImeMode")));
			this.dtDay.Location = ((System.Drawing.Point)(resources.GetObject("dtDay.Location")));
			this.dtDay.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtDay.Name = "dtDay";
			this.dtDay.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtDay.RightToLeft")));
			this.dtDay.Size = ((System.Drawing.Size)(resources.GetObject("dtDay.Size")));
			this.dtDay.TabIndex = ((int)(resources.GetObject("dtDay.TabIndex")));
			this.dtDay.Visible = ((bool)(resources.GetObject("dtDay.Visible")));
			// 
			// cbMonth
			// 
			this.cbMonth.AccessibleDescription = resources.GetString("cbMonth.AccessibleDescription");
			this.cbMonth.AccessibleName = resources.GetString("cbMonth.AccessibleName");
			this.cbMonth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbMonth.Anchor")));
			this.cbMonth.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbMonth.BackgroundImage")));
			this.cbMonth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbMonth.Dock")));
			this.cbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMonth.Enabled = ((bool)(resources.GetObject("cbMonth.Enabled")));
			this.cbMonth.Font = ((System.Drawing.Font)(resources.GetObject("cbMonth.Font")));
			this.cbMonth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbMonth.ImeMode")));
			this.cbMonth.IntegralHeight = ((bool)(resources.GetObject("cbMonth.IntegralHeight")));
			this.cbMonth.ItemHeight = ((int)(resources.GetObject("cbMonth.ItemHeight")));
			this.cbMonth.Location = ((System.Drawing.Point)(resources.GetObject("cbMonth.Location")));
			this.cbMonth.MaxDropDownItems = ((int)(resources.GetObject("cbMonth.MaxDropDownItems")));
			this.cbMonth.MaxLength = ((int)(resources.GetObject("cbMonth.MaxLength")));
			this.cbMonth.Name = "cbMonth";
			this.cbMonth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbMonth.RightToLeft")));
			this.cbMonth.Size = ((System.Drawing.Size)(resources.GetObject("cbMonth.Size")));
			this.cbMonth.TabIndex = ((int)(resources.GetObject("cbMonth.TabIndex")));
			this.cbMonth.Text = resources.GetString("cbMonth.Text");
			this.cbMonth.Visible = ((bool)(resources.GetObject("cbMonth.Visible")));
			// 
			// lblYear
			// 
			this.lblYear.AccessibleDescription = resources.GetString("lblYear.AccessibleDescription");
			this.lblYear.AccessibleName = resources.GetString("lblYear.AccessibleName");
			this.lblYear.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblYear.Anchor")));
			this.lblYear.AutoSize = ((bool)(resources.GetObject("lblYear.AutoSize")));
			this.lblYear.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblYear.Dock")));
			this.lblYear.Enabled = ((bool)(resources.GetObject("lblYear.Enabled")));
			this.lblYear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblYear.Font = ((System.Drawing.Font)(resources.GetObject("lblYear.Font")));
			this.lblYear.Image = ((System.Drawing.Image)(resources.GetObject("lblYear.Image")));
			this.lblYear.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblYear.ImageAlign")));
			this.lblYear.ImageIndex = ((int)(resources.GetObject("lblYear.ImageIndex")));
			this.lblYear.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblYear.ImeMode")));
			this.lblYear.Location = ((System.Drawing.Point)(resources.GetObject("lblYear.Location")));
			this.lblYear.Name = "lblYear";
			this.lblYear.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblYear.RightToLeft")));
			this.lblYear.Size = ((System.Drawing.Size)(resources.GetObject("lblYear.Size")));
			this.lblYear.TabIndex = ((int)(resources.GetObject("lblYear.TabIndex")));
			this.lblYear.Text = resources.GetString("lblYear.Text");
			this.lblYear.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblYear.TextAlign")));
			this.lblYear.Visible = ((bool)(resources.GetObject("lblYear.Visible")));
			// 
			// edYear
			// 
			this.edYear.AccessibleDescription = resources.GetString("edYear.AccessibleDescription");
			this.edYear.AccessibleName = resources.GetString("edYear.AccessibleName");
			this.edYear.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("edYear.Anchor")));
			this.edYear.AutoSize = ((bool)(resources.GetObject("edYear.AutoSize")));
			this.edYear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("edYear.BackgroundImage")));
			this.edYear.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("edYear.Dock")));
			this.edYear.Enabled = ((bool)(resources.GetObject("edYear.Enabled")));
			this.edYear.Font = ((System.Drawing.Font)(resources.GetObject("edYear.Font")));
			this.edYear.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("edYear.ImeMode")));
			this.edYear.Location = ((System.Drawing.Point)(resources.GetObject("edYear.Location")));
			this.edYear.MaxLength = ((int)(resources.GetObject("edYear.MaxLength")));
			this.edYear.Multiline = ((bool)(resources.GetObject("edYear.Multiline")));
			this.edYear.Name = "edYear";
			this.edYear.PasswordChar = ((char)(resources.GetObject("edYear.PasswordChar")));
			this.edYear.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("edYear.RightToLeft")));
			this.edYear.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("edYear.ScrollBars")));
			this.edYear.Size = ((System.Drawing.Size)(resources.GetObject("edYear.Size")));
			this.edYear.TabIndex = ((int)(resources.GetObject("edYear.TabIndex")));
			this.edYear.Text = resources.GetString("edYear.Text");
			this.edYear.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("edYear.TextAlign")));
			this.edYear.Visible = ((bool)(resources.GetObject("edYear.Visible")));
			this.edYear.WordWrap = ((bool)(resources.GetObject("edYear.WordWrap")));
			// 
			// lblFrom
			// 
			this.lblFrom.AccessibleDescription = resources.GetString("lblFrom.AccessibleDescription");
			this.lblFrom.AccessibleName = resources.GetString("lblFrom.AccessibleName");
			this.lblFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFrom.Anchor")));
			this.lblFrom.AutoSize = ((bool)(resources.GetObject("lblFrom.AutoSize")));
			this.lblFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFrom.Dock")));
			this.lblFrom.Enabled = ((bool)(resources.GetObject("lblFrom.Enabled")));
			this.lblFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblFrom.Font = ((System.Drawing.Font)(resources.GetObject("lblFrom.Font")));
			this.lblFrom.Image = ((System.Drawing.Image)(resources.GetObject("lblFrom.Image")));
			this.lblFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFrom.ImageAlign")));
			this.lblFrom.ImageIndex = ((int)(resources.GetObject("lblFrom.ImageIndex")));
			this.lblFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFrom.ImeMode")));
			this.lblFrom.Location = ((System.Drawing.Point)(resources.GetObject("lblFrom.Location")));
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFrom.RightToLeft")));
			this.lblFrom.Size = ((System.Drawing.Size)(resources.GetObject("lblFrom.Size")));
			this.lblFrom.TabIndex = ((int)(resources.GetObject("lblFrom.TabIndex")));
			this.lblFrom.Text = resources.GetString("lblFrom.Text");
			this.lblFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFrom.TextAlign")));
			this.lblFrom.Visible = ((bool)(resources.GetObject("lblFrom.Visible")));
			// 
			// dtFromDate
			// 
			this.dtFromDate.AccessibleDescription = resources.GetString("dtFromDate.AccessibleDescription");
			this.dtFromDate.AccessibleName = resources.GetString("dtFromDate.AccessibleName");
			this.dtFromDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtFromDate.Anchor")));
			this.dtFromDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtFromDate.BackgroundImage")));
			this.dtFromDate.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtFromDate.CalendarFont")));
			this.dtFromDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtFromDate.Dock")));
			this.dtFromDate.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtFromDate.DropDownAlign")));
			this.dtFromDate.Enabled = ((bool)(resources.GetObject("dtFromDate.Enabled")));
			this.dtFromDate.Font = ((System.Drawing.Font)(resources.GetObject("dtFromDate.Font")));
			this.dtFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtFromDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtFromDate.ImeMode")));
			this.dtFromDate.Location = ((System.Drawing.Point)(resources.GetObject("dtFromDate.Location")));
			this.dtFromDate.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
			this.dtFromDate.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtFromDate.Name = "dtFromDate";
			this.dtFromDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtFromDate.RightToLeft")));
			this.dtFromDate.Size = ((System.Drawing.Size)(resources.GetObject("dtFromDate.Size")));
			this.dtFromDate.TabIndex = ((int)(resources.GetObject("dtFromDate.TabIndex")));
			this.dtFromDate.Visible = ((bool)(resources.GetObject("dtFromDate.Visible")));
			// 
			// dtFromTime
			// 
			this.dtFromTime.AccessibleDescription = resources.GetString("dtFromTime.AccessibleDescription");
			this.dtFromTime.AccessibleName = resources.GetString("dtFromTime.AccessibleName");
			this.dtFromTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtFromTime.Anchor")));
			this.dtFromTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtFromTime.BackgroundImage")));
			this.dtFromTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtFromTime.CalendarFont")));
			this.dtFromTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtFromTime.Dock")));
			this.dtFromTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtFromTime.DropDownAlign")));
			this.dtFromTime.Enabled = ((bool)(resources.GetObject("dtFromTime.Enabled")));
			this.dtFromTime.Font = ((System.Drawing.Font)(resources.GetObject("dtFromTime.Font")));
			this.dtFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtFromTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtFromTime.ImeMode")));
			this.dtFromTime.Location = ((System.Drawing.Point)(resources.GetObject("dtFromTime.Location")));
			this.dtFromTime.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtFromTime.Name = "dtFromTime";
			this.dtFromTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtFromTime.RightToLeft")));
			this.dtFromTime.ShowUpDown = true;
			this.dtFromTime.Size = ((System.Drawing.Size)(resources.GetObject("dtFromTime.Size")));
			this.dtFromTime.TabIndex = ((int)(resources.GetObject("dtFromTime.TabIndex")));
			this.dtFromTime.Visible = ((bool)(resources.GetObject("dtFromTime.Visible")));
			// 
			// dtToTime
			// 
			this.dtToTime.AccessibleDescription = resources.GetString("dtToTime.AccessibleDescription");
			this.dtToTime.AccessibleName = resources.GetString("dtToTime.AccessibleName");
			this.dtToTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtToTime.Anchor")));
			this.dtToTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtToTime.BackgroundImage")));
			this.dtToTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtToTime.CalendarFont")));
			this.dtToTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtToTime.Dock")));
			this.dtToTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtToTime.DropDownAlign")));
			this.dtToTime.Enabled = ((bool)(resources.GetObject("dtToTime.Enabled")));
			this.dtToTime.Font = ((System.Drawing.Font)(resources.GetObject("dtToTime.Font")));
			this.dtToTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtToTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtToTime.ImeMode")));
			this.dtToTime.Location = ((System.Drawing.Point)(resources.GetObject("dtToTime.Location")));
			this.dtToTime.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtToTime.Name = "dtToTime";
			this.dtToTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtToTime.RightToLeft")));
			this.dtToTime.ShowUpDown = true;
			this.dtToTime.Size = ((System.Drawing.Size)(resources.GetObject("dtToTime.Size")));
			this.dtToTime.TabIndex = ((int)(resources.GetObject("dtToTime.TabIndex")));
			this.dtToTime.Visible = ((bool)(resources.GetObject("dtToTime.Visible")));
			// 
			// dtToDate
			// 
			this.dtToDate.AccessibleDescription = resources.GetString("dtToDate.AccessibleDescription");
			this.dtToDate.AccessibleName = resources.GetString("dtToDate.AccessibleName");
			this.dtToDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtToDate.Anchor")));
			this.dtToDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtToDate.BackgroundImage")));
			this.dtToDate.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtToDate.CalendarFont")));
			this.dtToDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtToDate.Dock")));
			this.dtToDate.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtToDate.DropDownAlign")));
			this.dtToDate.Enabled = ((bool)(resources.GetObject("dtToDate.Enabled")));
			this.dtToDate.Font = ((System.Drawing.Font)(resources.GetObject("dtToDate.Font")));
			this.dtToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtToDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtToDate.ImeMode")));
			this.dtToDate.Location = ((System.Drawing.Point)(resources.GetObject("dtToDate.Location")));
			this.dtToDate.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
			this.dtToDate.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtToDate.Name = "dtToDate";
			this.dtToDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtToDate.RightToLeft")));
			this.dtToDate.Size = ((System.Drawing.Size)(resources.GetObject("dtToDate.Size")));
			this.dtToDate.TabIndex = ((int)(resources.GetObject("dtToDate.TabIndex")));
			this.dtToDate.Visible = ((bool)(resources.GetObject("dtToDate.Visible")));
			// 
			// lblTo
			// 
			this.lblTo.AccessibleDescription = resources.GetString("lblTo.AccessibleDescription");
			this.lblTo.AccessibleName = resources.GetString("lblTo.AccessibleName");
			this.lblTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTo.Anchor")));
			this.lblTo.AutoSize = ((bool)(resources.GetObject("lblTo.AutoSize")));
			this.lblTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTo.Dock")));
			this.lblTo.Enabled = ((bool)(resources.GetObject("lblTo.Enabled")));
			this.lblTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblTo.Font = ((System.Drawing.Font)(resources.GetObject("lblTo.Font")));
			this.lblTo.Image = ((System.Drawing.Image)(resources.GetObject("lblTo.Image")));
			this.lblTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTo.ImageAlign")));
			this.lblTo.ImageIndex = ((int)(resources.GetObject("lblTo.ImageIndex")));
			this.lblTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTo.ImeMode")));
			this.lblTo.Location = ((System.Drawing.Point)(resources.GetObject("lblTo.Location")));
			this.lblTo.Name = "lblTo";
			this.lblTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTo.RightToLeft")));
			this.lblTo.Size = ((System.Drawing.Size)(resources.GetObject("lblTo.Size")));
			this.lblTo.TabIndex = ((int)(resources.GetObject("lblTo.TabIndex")));
			this.lblTo.Text = resources.GetString("lblTo.Text");
			this.lblTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTo.TextAlign")));
			this.lblTo.Visible = ((bool)(resources.GetObject("lblTo.Visible")));
			// 
			// DateTimeSelectPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.dtToTime);
			this.Controls.Add(this.dtToDate);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.dtFromTime);
			this.Controls.Add(this.dtFromDate);
			this.Controls.Add(this.lblFrom);
			this.Controls.Add(this.edYear);
			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.cbMonth);
			this.Controls.Add(this.dtDay);
			this.Controls.Add(this.cbRelative);
			this.Controls.Add(this.rbDateRange);
			this.Controls.Add(this.rbMonth);
			this.Controls.Add(this.rbDay);
			this.Controls.Add(this.rbRelative);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panelTop);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DateTimeSelectPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.DateTimeSelectPage_Load);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Member variables

		// The variable _Strings will be loaded with the selected language before InitializePage() is called.
		private const string useRelative = "0";
		/// <summary>
		/// These codes, with useRelative above, are written to and matched against the selectedType
		/// property by every load and save method; changing one stops previously saved periods from
		/// being recognised.
		/// </summary>
		private const string useDay = "1";
		private const string useMonth = "2";
		private const string useRange = "3";

		/// <summary>
		/// Must be assigned through Strings before the Load event and before ValidateData, since
		/// both call GetString on it without a null check.
		/// </summary>
		private ResStrings _Strings;
		/// <summary>
		/// Set only after a successful InitializePage, so a failed attempt is retried on the next
		/// call.
		/// </summary>
		private bool _IsInitialized = false;
		/// <summary>
		/// Read from the saved settings and written back unchanged; an empty value means nothing is
		/// written on save.
		/// </summary>
		private string workHours = "";

		/// <summary>
		/// Must be assigned through Data before InitializePage, which reads its Type to choose how
		/// to load.
		/// </summary>
		private WizardData _Data;
		#endregion

		#region Constructor, dispose
		/// <summary>
		/// Constructor
		/// </summary>
		public DateTimeSelectPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region IWizardPage implementaion

		/// <summary>
		/// Used to initialize the page. Called after all IWizardPages are constructed.
		/// </summary>
		/// <returns>1 if successful, -1 if not</returns>
		public int InitializePage()
		{
			// Repeat calls return without reloading, so a later change to Data is not reflected in
			// the controls.
			if (_IsInitialized)
				return 1;

			try
			{
				// The month list must be filled before the next lines set cbMonth.SelectedIndex,
				// otherwise that index would be out of range.
				FillMonthsList();

				dtDay.Value = DateTime.Now;
				// Month is 1-based and the list index 0-based, so March (3) selects index 2.
				cbMonth.SelectedIndex = DateTime.Now.Month-1;
				edYear.Text = DateTime.Now.Year.ToString();
				dtFromDate.Value = DateTime.Now;
				dtFromTime.Value = DateTime.Now;
				dtToDate.Value = DateTime.Now;
				dtToTime.Value = DateTime.Now;
				// The defaults above stay in place for any value the loaders cannot read; wizard
				// types not named here get the defaults only.
				if (_Data.Type == WizardType.EditReport ||
					_Data.Type == WizardType.CustomDateSpecify ||
					_Data.Type == WizardType.NewReport) 
					LoadData();
				else if (_Data.Type == WizardType.EditScheduleReport ||
						_Data.Type == WizardType.NewScheduleCustomReport ||
						_Data.Type == WizardType.NewScheduleGeneralReport)
					LoadScheduleData();
			}
			catch (Exception e)
			{
				// Any exception from filling or loading is logged with its message, and -1 is
				// returned.
				GfiLogging.GFILog.LogEntry(GfiLogging.GFILogType.Error, e.Message);
				return -1;
			}
			_IsInitialized = true;

			return 1;
		}

		/// <summary>
		/// Property for resource strings
		/// </summary>
		public ResStrings Strings
		{
			set { _Strings = value; }
			get { return _Strings; }
		}

		/// <summary>
		/// This method will be called when Next button is pressed
		/// Include any validation or saving of UI info when overriding.
		/// </summary>
		/// <returns>true if OK, false if wizard should not advance</returns>
		public bool ValidateData()
		{
			// UpdateDialog enables edYear only when rbMonth is checked, so the year is checked
			// only in month mode.
			if (edYear.Enabled)
			{
				// The year must be a number between 1900 and 2100.
				int year = 0;
				try
				{
					// Non-numeric or empty text, or a number beyond the int range, throws here and
					// is reported the same way as an out-of-range year.
					year = Convert.ToInt32(edYear.Text);
				}
				catch
				{
					MessageBox.Show(this, Strings.GetString("IDS_ERROR_INVALID_ERROR"), Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					edYear.SelectAll();
					edYear.Focus();
					return false;
				}

				// For example, "2025" passes while "1850" or "2101" is rejected and the text is
				// selected for correction.
				if (year < 1900 || year > 2100)
				{
					MessageBox.Show(this, Strings.GetString("IDS_ERROR_INVALID_ERROR"), Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					edYear.SelectAll();
					edYear.Focus();
					return false;
				}
			}
			// Need to combine the times and datas into new dateTimes
			DateTime fromDate = new DateTime(this.dtFromDate.Value.Year, this.dtFromDate.Value.Month, this.dtFromDate.Value.Day, this.dtFromTime.Value.Hour,
											this.dtFromTime.Value.Minute, this.dtFromTime.Value.Second, 0);

			// Each value combines the date from one picker with the time from the other, keeping
			// seconds and zeroing milliseconds. Both values are built in every mode, but they are
			// compared only in range mode.
			DateTime toDate = new DateTime(this.dtToDate.Value.Year, this.dtToDate.Value.Month, this.dtToDate.Value.Day, this.dtToTime.Value.Hour,
											this.dtToTime.Value.Minute, this.dtToTime.Value.Second, 0);

			// Make sure the start of the range is not after its end.
			if (rbDateRange.Checked && fromDate > toDate)
			{
				// Equal start and end values pass; only a start strictly later than the end is
				// refused.
				MessageBox.Show(this, Strings.GetString("IDS_ERROR_START_DATE"), Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				dtFromDate.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Property for the Control representing the page.
		/// </summary>
		public Control Page
		{
			get { return this; }
		}

		public WizardData Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		public void SaveData(Filter filter, WizardData wizData) 
		{
			// Formatting with en-US writes the OLE date with a '.' decimal separator whatever the
			// user's locale; the loaders parse with the same culture.
			IFormatProvider	culture = new System.Globalization.CultureInfo("en-US", false);

			// Every property below is set after selecting the tabPeriod tab, matching the
			// selection the loaders make before reading.
			filter.SelectTab("tabPeriod");
			if (rbRelative.Checked) 
			{
				filter.SetProperty("selectedType", true, useRelative);
				// Index 0 to 3 in the order today, yesterday, 7 days, 30 days, as listed by
				// UpdateDialog.
				filter.SetProperty("relativeVal", true, cbRelative.SelectedIndex.ToString());
			}
			else if (rbDay.Checked)
			{
				filter.SetProperty("selectedType", true, useDay);
				// ToOADate gives days since 30 December 1899 as a double, with the time of day as
				// the fraction, so noon adds 0.5.
				filter.SetProperty("dayDate", true, dtDay.Value.ToOADate().ToString(culture));
			}
			else if (rbMonth.Checked)
			{
				filter.SetProperty("selectedType", true, useMonth);
				// The year is stored as the raw text; only ValidateData checks that it is a number
				// from 1900 to 2100.
				filter.SetProperty("monthYear", true, edYear.Text);
				// Zero-based, so December is stored as "11".
				filter.SetProperty("monthMonth", true, cbMonth.SelectedIndex.ToString());
			}
			else if (rbDateRange.Checked) 
			{
				filter.SetProperty("selectedType", true, useRange);
				// Need to combine the times and datas into new dateTimes
				DateTime fromDate = new DateTime(this.dtFromDate.Value.Year, this.dtFromDate.Value.Month, this.dtFromDate.Value.Day, this.dtFromTime.Value.Hour,
					this.dtFromTime.Value.Minute, this.dtFromTime.Value.Second, 0);

				DateTime toDate = new DateTime(this.dtToDate.Value.Year, this.dtToDate.Value.Month, this.dtToDate.Value.Day, this.dtToTime.Value.Hour,
					this.dtToTime.Value.Minute, this.dtToTime.Value.Second, 0);
				// A start at 06:00 gives a value ending in .25, since six hours is a quarter of a
				// day.
				filter.SetProperty("rangeFirst", true, fromDate.ToOADate().ToString(culture));
				filter.SetProperty("rangeLast", true, toDate.ToOADate().ToString(culture));
			}
			// The loaded workHours value is written back only when one was found, so an absent
			// property stays absent.
			if (workHours != "")
				filter.SetProperty("workHours", true, workHours);
		}

		public void SaveScheduleData(WizardData wizData) 
		{
			IFormatProvider	culture = new System.Globalization.CultureInfo("en-US", false);

			// When MoveToReport returns false, nothing is written and no error is reported.
			if (wizData.ScheduleSettings.MoveToReport(wizData.ScheduleId)) 
			{
				// Uses the same tab and property names as SaveData so LoadScheduleData can read
				// them back.
				wizData.ScheduleSettings.SetScheduledWorkingNode("tabPeriod");
				if (rbRelative.Checked) 
				{
					wizData.ScheduleSettings.SetProperty("selectedType", useRelative);
					wizData.ScheduleSettings.SetProperty("relativeVal", cbRelative.SelectedIndex.ToString());
				}
				else if (rbDay.Checked)
				{
					wizData.ScheduleSettings.SetProperty("selectedType", useDay);
					wizData.ScheduleSettings.SetProperty("dayDate", dtDay.Value.ToOADate().ToString(culture));
				}
				else if (rbMonth.Checked)
				{
					wizData.ScheduleSettings.SetProperty("selectedType", useMonth);
					wizData.ScheduleSettings.SetProperty("monthYear", edYear.Text);
					wizData.ScheduleSettings.SetProperty("monthMonth", cbMonth.SelectedIndex.ToString());
				}
				else if (rbDateRange.Checked) 
				{
					wizData.ScheduleSettings.SetProperty("selectedType", useRange);
					// Need to combine the times and datas into new dateTimes
					DateTime fromDate = new DateTime(this.dtFromDate.Value.Year, this.dtFromDate.Value.Month, this.dtFromDate.Value.Day, this.dtFromTime.Value.Hour,
						this.dtFromTime.Value.Minute, this.dtFromTime.Value.Second, 0);

					DateTime toDate = new DateTime(this.dtToDate.Value.Year, this.dtToDate.Value.Month, this.dtToDate.Value.Day, this.dtToTime.Value.Hour,
						this.dtToTime.Value.Minute, this.dtToTime.Value.Second, 0);
					wizData.ScheduleSettings.SetProperty("rangeFirst", fromDate.ToOADate().ToString(culture));
					wizData.ScheduleSettings.SetProperty("rangeLast", toDate.ToOADate().ToString(culture));
				}
				if (workHours != "")
					wizData.ScheduleSettings.SetProperty("workHours", workHours);
			}
		}
		#endregion

		#region Implementation details
		/// <summary>
		/// Called when the controls state should be updated.
		/// </summary>
		private void UpdateDialog()
		{
			lblCheckTitle.Text = this.Strings.GetString("IDS_WIZARDDATE_TITLE");
			lblCheckDescription.Text = this.Strings.GetString("IDS_WIZARDDATE_HEADER");
			label2.Text = this.Strings.GetString("IDS_WIZARDDATE_HEADER2");
			rbRelative.Text = this.Strings.GetString("IDS_WIZARDDATE_RELATIVE");
			rbDay.Text = this.Strings.GetString("IDS_WIZARDDATE_DAY");
			rbMonth.Text = this.Strings.GetString("IDS_WIZARDDATE_MONTH");
			rbDateRange.Text = this.Strings.GetString("IDS_WIZARDDATE_DATE");
			lblYear.Text = this.Strings.GetString("IDS_WIZARDDATE_YEAR");
			lblFrom.Text = this.Strings.GetString("IDS_WIZARDDATE_FROM");
			lblTo.Text = this.Strings.GetString("IDS_WIZARDDATE_TO");

			// Clearing the items resets the selection, so the index is saved and restored after
			// the localized items are re-added; on first load it is -1 and is set to 0 below.
			int cbIndex = cbRelative.SelectedIndex;
			cbRelative.Items.Clear();
			cbRelative.Items.Add(Strings.GetString("IDS_WIZARDDATE_TODAY"));
			cbRelative.Items.Add(Strings.GetString("IDS_WIZARDDATE_YESTERDAY"));
			cbRelative.Items.Add(Strings.GetString("IDS_WIZARDDATE_7DAYS"));
			cbRelative.Items.Add(Strings.GetString("IDS_WIZARDDATE_30DAYS"));
			cbRelative.SelectedIndex = cbIndex;

			// Only the controls of the checked mode are enabled; the others keep their values but
			// cannot be edited.
			cbRelative.Enabled = rbRelative.Checked;
			dtDay.Enabled = rbDay.Checked;
			cbMonth.Enabled = rbMonth.Checked;
			edYear.Enabled = rbMonth.Checked;
			lblYear.Enabled = rbMonth.Checked;
			lblFrom.Enabled = rbDateRange.Checked;
			lblTo.Enabled = rbDateRange.Checked;
			this.dtFromDate.Enabled = rbDateRange.Checked;
			this.dtFromTime.Enabled = rbDateRange.Checked;
			this.dtToDate.Enabled = rbDateRange.Checked;
			this.dtToTime.Enabled = rbDateRange.Checked;

			if (cbRelative.SelectedIndex == -1)
				cbRelative.SelectedIndex = 0;
			if (cbMonth.SelectedIndex == -1)
				cbMonth.SelectedIndex = 0;
			// If no mode is checked, relative is selected. This raises CheckedChanged, so
			// UpdateDialog runs once more and enables the relative combo box.
			if (!rbRelative.Checked && !rbDay.Checked && !rbMonth.Checked && !rbDateRange.Checked)
			{
				rbRelative.Checked = true;
			}
		}
		private void FillMonthsList()
		{
			this.cbMonth.Items.Clear();
			// Names come from the current culture, while the saved value is only the index, so a
			// change of locale does not alter what is stored.
			for (int i=1; i<13; i++)
			{
				cbMonth.Items.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(i));
			}
		}
		private void LoadData()
		{
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US", false);

			// Replaced by the lookup for each of the three types that call this method; the
			// lookups can return null, which the check below handles.
			Filter filter = new Filter(null, null);
			if (_Data.Type == WizardType.EditReport)
				filter = _Data.FilterFramework.FindFilter(_Data.FilterId);
			else if (_Data.Type == WizardType.CustomDateSpecify)
				filter = _Data.UseFilter;
			else if (_Data.Type == WizardType.NewReport)
				filter = _Data.FilterFramework.GetDefaultFilter();

			if (filter != null)
			{
				string selectedType = "";
				filter.SelectTab("tabPeriod");
				// Kept so SaveData can write the same value back.
				workHours = filter.GetProperty("workHours", true);
				selectedType = filter.GetProperty("selectedType", true);
				// An empty or unknown type matches no case, leaving the InitializePage defaults;
				// UpdateDialog then falls back to relative mode.
				switch (selectedType)
				{
					case useRelative:
						rbRelative.Checked = true;
						try
						{
							// A non-numeric value or an index outside 0 to 3 throws, and the first
							// entry is selected instead.
							cbRelative.SelectedIndex = Convert.ToInt32(filter.GetProperty("relativeVal", true));
						}
						catch
						{
							cbRelative.SelectedIndex = 0;
						}
						break;
					case useMonth:		
						rbMonth.Checked = true;
						// The year text is taken as stored; ValidateData rejects it later if it is
						// not a valid year.
						edYear.Text = filter.GetProperty("monthYear", true);
						try
						{
							cbMonth.SelectedIndex = Convert.ToInt32(filter.GetProperty("monthMonth", true));
						}
						catch
						{
							cbMonth.SelectedIndex = 0;
						}
						break;
					case useDay:
						rbDay.Checked = true;
						try
						{
							// Parsed with en-US to match the '.' separator written by SaveData.
							this.dtDay.Value = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture));
						}
						catch
						{
							this.dtDay.Value = System.DateTime.Now;
						}
						break;
					case useRange:
						rbDateRange.Checked = true;
						try
						{
							// Forces '.' as the separator on this culture instance, matching what
							// SaveData writes.
							culture.NumberFormat.NumberDecimalSeparator = ".";
							DateTime fromTime = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
							DateTime toTime = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
							// Both pickers of each pair receive the full value; saving later takes
							// the date from one and the time from the other.
							this.dtFromDate.Value = fromTime;
							this.dtFromTime.Value = fromTime;
							this.dtToDate.Value = toTime;
							this.dtToTime.Value = toTime;
						}
						catch
						{
							// Reached on a parse failure, or when a value lies outside a picker's
							// MinDate/MaxDate range. All four pickers are reset to now, even if
							// some were already set.
							this.dtFromDate.Value = System.DateTime.Now;
							this.dtFromTime.Value = System.DateTime.Now;
							this.dtToDate.Value = System.DateTime.Now;
							this.dtToTime.Value = System.DateTime.Now;
						}
						break;
				}
			}
		}
		/// <summary>
		/// Editing a schedule reads from ScheduleSettings; new schedules read the period from a
		/// filter of the chosen report, so the page starts from that report's settings.
		/// </summary>
		private void LoadScheduleData() 
		{
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US", false);
			
			if (_Data.Type == WizardType.EditScheduleReport) 
			{
				// When the report is not found, the defaults from InitializePage remain.
				if (_Data.ScheduleSettings.MoveToReport(_Data.ScheduleId)) 
				{
					string selectedType = "";
					_Data.ScheduleSettings.SetScheduledWorkingNode("tabPeriod");
					workHours = _Data.ScheduleSettings.GetProperty("workHours");
					selectedType = _Data.ScheduleSettings.GetProperty("selectedType");
					switch (selectedType)
					{
						case useRelative:
							rbRelative.Checked = true;
							try
							{
								cbRelative.SelectedIndex = Convert.ToInt32(_Data.ScheduleSettings.GetProperty("relativeVal"));
							}
							catch
							{
								cbRelative.SelectedIndex = 0;
							}
							break;
						case useMonth:		
							rbMonth.Checked = true;
							edYear.Text = _Data.ScheduleSettings.GetProperty("monthYear");
							try
							{
								cbMonth.SelectedIndex = Convert.ToInt32(_Data.ScheduleSettings.GetProperty("monthMonth"));
							}
							catch
							{
								cbMonth.SelectedIndex = 0;
							}
							break;
						case useDay:
							rbDay.Checked = true;
							try
							{
								this.dtDay.Value = DateTime.FromOADate(Convert.ToDouble(_Data.ScheduleSettings.GetProperty("dayDate"), culture));
							}
							catch
							{
								this.dtDay.Value = System.DateTime.Now;
							}
							break;
						case useRange:
							rbDateRange.Checked = true;
							try
							{
								culture.NumberFormat.NumberDecimalSeparator = ".";
								DateTime fromTime = DateTime.FromOADate(Convert.ToDouble(_Data.ScheduleSettings.GetProperty("rangeFirst"), culture));
								DateTime toTime = DateTime.FromOADate(Convert.ToDouble(_Data.ScheduleSettings.GetProperty("rangeLast"), culture));
								this.dtFromDate.Value = fromTime;
								this.dtFromTime.Value = fromTime;
								this.dtToDate.Value = toTime;
								this.dtToTime.Value = toTime;
							}
							catch
							{
								this.dtFromDate.Value = System.DateTime.Now;
								this.dtFromTime.Value = System.DateTime.Now;
								this.dtToDate.Value = System.DateTime.Now;
								this.dtToTime.Value = System.DateTime.Now;
							}
							break;
					}
				}
			}
			else if (_Data.Type == WizardType.NewScheduleGeneralReport || _Data.Type == WizardType.NewScheduleCustomReport)
			{
				Filter filter = new Filter(null, null);
				if (_Data.Type == WizardType.NewScheduleGeneralReport) 
				{
					// The framework is positioned on the report before the filter lookup in both
					// new-schedule branches.
					_Data.FilterFramework.MoveToTool(_Data.ReportId);
					filter = _Data.FilterFramework.GetDefaultFilter();
				}
				if (_Data.Type == WizardType.NewScheduleCustomReport) 
				{
					_Data.FilterFramework.MoveToTool(_Data.ReportId);
					// Unlike LoadData, the filter is looked up by ReportId rather than FilterId.
					filter = _Data.FilterFramework.FindFilter(_Data.ReportId);
				}
				if (filter != null)
				{
					filter.SelectTab("tabPeriod");
					workHours = filter.GetProperty("workHours", true);
					string selectedType = "";
					selectedType = filter.GetProperty("selectedType", true);
					switch (selectedType)
					{
						case useRelative:
							rbRelative.Checked = true;
							try
							{
								cbRelative.SelectedIndex = Convert.ToInt32(filter.GetProperty("relativeVal", true));
							}
							catch
							{
								cbRelative.SelectedIndex = 0;
							}
							break;
						case useMonth:		
							rbMonth.Checked = true;
							edYear.Text = filter.GetProperty("monthYear", true);
							try
							{
								cbMonth.SelectedIndex = Convert.ToInt32(filter.GetProperty("monthMonth", true));
							}
							catch
							{
								cbMonth.SelectedIndex = 0;
							}
							break;
						case useDay:
							rbDay.Checked = true;
							try
							{
								this.dtDay.Value = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture));
							}
							catch
							{
								this.dtDay.Value = System.DateTime.Now;
							}
							break;
						case useRange:
							rbDateRange.Checked = true;
							try
							{
								// Parsed with the en-US culture as created, without the separator
								// assignment the other range loaders make.
								DateTime fromTime = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
								DateTime toTime = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
								this.dtFromDate.Value = fromTime;
								this.dtFromTime.Value = fromTime;
								this.dtToDate.Value = toTime;
								this.dtToTime.Value = toTime;
							}
							catch
							{
								this.dtFromDate.Value = System.DateTime.Now;
								this.dtFromTime.Value = System.DateTime.Now;
								this.dtToDate.Value = System.DateTime.Now;
								this.dtToTime.Value = System.DateTime.Now;
							}	
							break;
					}
				}
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Called when the form loads, perform inital setup. Can also use InitializePage.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DateTimeSelectPage_Load(object sender, System.EventArgs e)
		{
			// Runs once the page loads, applying the localized texts and the enabled state for the
			// mode set by InitializePage.
			UpdateDialog();
		}

		/// <summary>
		/// If any of the controls on the date selection page are changed this method must be called.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DialogChanged(object sender, System.EventArgs e)
		{
			// Wired to CheckedChanged of all four radio buttons; a switch raises it for both the
			// button being cleared and the one being set, so UpdateDialog runs twice.
			UpdateDialog();
		}
		#endregion

	}
}
