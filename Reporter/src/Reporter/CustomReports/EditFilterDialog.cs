/*
 * Provides a modal dialog for adding or editing one report filter condition: a field, a relation,
 * a value and a link operator to the previous condition. The field list, the relations and any
 * fixed value choices are read from the wizard's FilterQuery, which works as a cursor: MoveToQuery
 * selects a field, GetFirstCondition/GetNextCondition step through its conditions, and
 * GetConditionProperty reads the condition the cursor is on. On Load the controls are filled and,
 * when an existing item was passed in, set from it. OK validates the value against the selected
 * relation's ValidationMethod and then copies the choices back into the ConditionItem exposed by
 * Item.
 */
using System;
using System.Windows.Forms;

namespace Reporter.CustomReports
{
	internal class EditFilterDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies FilterQuery, whose cursor position is shared by every method below, so a
		/// property read only applies to the query or condition moved to just before it.
		/// </summary>
		private Reporter.CustomReports.WizardData _Data;
		/// <summary>
		/// May be null when constructed; Load then replaces it with a new item, so Item is non-null
		/// once the dialog has loaded.
		/// </summary>
		private FilterConditionsPage.ConditionItem _ConditionItem;
		private reporterCRMI.ResStrings _Strings;
		/// <summary>
		/// When true, LoadConditions disables the link operator controls.
		/// </summary>
		private bool _IsFirst;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbFilterField;
		private System.Windows.Forms.ComboBox cbCondition;
		private System.Windows.Forms.TextBox edValue;
		private System.Windows.Forms.ComboBox cbLinkOperator;
		private System.Windows.Forms.ImageList imageListConditions;
		private System.Windows.Forms.Label lblLinkOperator;
		private System.Windows.Forms.ComboBox cbValue;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Pass null as item to add a new condition, or an existing item to edit it in place.
		/// </summary>
		public EditFilterDialog(Reporter.CustomReports.WizardData data, FilterConditionsPage.ConditionItem item)
		{
			_Data = data;
			_ConditionItem = item;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public Reporter.CustomReports.FilterConditionsPage.ConditionItem Item
		{
			get{return _ConditionItem;}
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditFilterDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cbFilterField = new System.Windows.Forms.ComboBox();
			this.cbCondition = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.edValue = new System.Windows.Forms.TextBox();
			this.cbLinkOperator = new System.Windows.Forms.ComboBox();
			this.lblLinkOperator = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.imageListConditions = new System.Windows.Forms.ImageList(this.components);
			this.cbValue = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(246, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "Specify the filter condition to apply to the report:";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(211, 236);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOk.Location = new System.Drawing.Point(130, 236);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 10;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(13, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 14);
			this.label2.TabIndex = 1;
			this.label2.Text = "&Filter condition:";
			// 
			// cbFilterField
			// 
			this.cbFilterField.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbFilterField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFilterField.ItemHeight = 18;
			this.cbFilterField.Location = new System.Drawing.Point(13, 52);
			this.cbFilterField.Name = "cbFilterField";
			this.cbFilterField.Size = new System.Drawing.Size(269, 24);
			this.cbFilterField.TabIndex = 2;
			this.cbFilterField.SelectedIndexChanged += new System.EventHandler(this.cbFilterField_SelectedIndexChanged);
			this.cbFilterField.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbFilterField_DrawItem);
			// 
			// cbCondition
			// 
			this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCondition.Items.AddRange(new object[] {
															 "is equal to",
															 "not equal to",
															 "includes"});
			this.cbCondition.Location = new System.Drawing.Point(14, 94);
			this.cbCondition.Name = "cbCondition";
			this.cbCondition.Size = new System.Drawing.Size(134, 21);
			this.cbCondition.TabIndex = 4;
			this.cbCondition.SelectedIndexChanged += new System.EventHandler(this.cbCondition_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(14, 78);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 14);
			this.label3.TabIndex = 3;
			this.label3.Text = "&Logical relation:";
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(14, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(77, 14);
			this.label4.TabIndex = 5;
			this.label4.Text = "&Value:";
			// 
			// edValue
			// 
			this.edValue.Location = new System.Drawing.Point(13, 136);
			this.edValue.MaxLength = 200;
			this.edValue.Name = "edValue";
			this.edValue.Size = new System.Drawing.Size(269, 20);
			this.edValue.TabIndex = 6;
			this.edValue.Text = "";
			this.edValue.EnabledChanged += new System.EventHandler(this.edValue_EnabledChanged);
			// 
			// cbLinkOperator
			// 
			this.cbLinkOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLinkOperator.Items.AddRange(new object[] {
																"and",
																"or"});
			this.cbLinkOperator.Location = new System.Drawing.Point(14, 177);
			this.cbLinkOperator.Name = "cbLinkOperator";
			this.cbLinkOperator.Size = new System.Drawing.Size(134, 21);
			this.cbLinkOperator.TabIndex = 8;
			// 
			// lblLinkOperator
			// 
			this.lblLinkOperator.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblLinkOperator.Location = new System.Drawing.Point(14, 161);
			this.lblLinkOperator.Name = "lblLinkOperator";
			this.lblLinkOperator.Size = new System.Drawing.Size(244, 14);
			this.lblLinkOperator.TabIndex = 7;
			this.lblLinkOperator.Text = "Filter &property condition when added:";
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Location = new System.Drawing.Point(13, 218);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(269, 2);
			this.label6.TabIndex = 9;
			// 
			// imageListConditions
			// 
			this.imageListConditions.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListConditions.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListConditions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListConditions.ImageStream")));
			this.imageListConditions.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cbValue
			// 
			this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbValue.Location = new System.Drawing.Point(14, 136);
			this.cbValue.Name = "cbValue";
			this.cbValue.Size = new System.Drawing.Size(268, 21);
			this.cbValue.TabIndex = 6;
			this.cbValue.Visible = false;
			// 
			// EditFilterDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.cbValue);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cbLinkOperator);
			this.Controls.Add(this.lblLinkOperator);
			this.Controls.Add(this.edValue);
			this.Controls.Add(this.cbFilterField);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbCondition);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditFilterDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Filter Property...";
			this.Load += new System.EventHandler(this.EditFilterDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Must be set before the dialog is shown, because Load and every validation message read
		/// their text through it.
		/// </summary>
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

		/// <summary>
		/// The first condition item is treated differently.
		/// </summary>
		public bool IsFirst
		{
			get
			{
				return _IsFirst;
			}

			set
			{
				_IsFirst = value;
			}
		}

		private void cbFilterField_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index can be -1 when the combo draws its empty edit area, so only real items are
			// painted.
			if(e.Index >= 0 && e.Index < cbFilterField.Items.Count)
			{
				FilterItem filterItem = cbFilterField.Items[e.Index] as FilterItem;

				e.DrawBackground();
				if ((e.State & System.Windows.Forms.DrawItemState.Focus) == System.Windows.Forms.DrawItemState.Focus)
				{
                    e.DrawFocusRectangle();
				}

				// The icon is drawn 2 pixels in from the left, and the text starts the icon's
				// width plus 4 pixels in, e.g. 20 pixels for the 16-pixel images.
				e.Graphics.DrawImage(imageListConditions.Images[filterItem.ImageIndex], e.Bounds.Left + 2, e.Bounds.Top + 1, imageListConditions.ImageSize.Width, imageListConditions.ImageSize.Height);
				using(System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(e.ForeColor))
					e.Graphics.DrawString(filterItem.ToString(), e.Font, brush, e.Bounds.Left + imageListConditions.ImageSize.Width + 4, e.Bounds.Top + 2);
			}
		}

		private void FillConditionsCombo()
		{
			cbFilterField.Items.Clear();

			// Walks every query in FilterQuery; GetQueryProperty reads the ImageIndex of the query
			// the cursor is on, so it must be read before GetNextQuery moves on.
			string result = _Data.FilterQuery.GetFirstQuery();
			while(result != null)
			{
				int image = System.Convert.ToInt32(_Data.FilterQuery.GetQueryProperty("ImageIndex"));
				cbFilterField.Items.Add(new FilterItem(result, image));

				result = _Data.FilterQuery.GetNextQuery();
			}
		}

		private void LoadConditions()
		{
			FilterItem filterItem = cbFilterField.SelectedItem as FilterItem;
			// Sets the value control for the chosen field: fields with hasStaticValues use the
			// fixed choices in cbValue, others use free text in edValue.
			if (_Data.FilterQuery.MoveToQuery (filterItem.ToString()))
			{
				if (_Data.FilterQuery.GetQueryProperty ("hasStaticValues") == "true")
				{
					edValue.Visible = false;
					edValue.Text = "";
					cbValue.Visible = true;
				}
				else
				{
					edValue.Visible = true;
					cbValue.Visible = false;
				}

				// The previous relation index is kept across the refill, so switching fields keeps
				// the same relation position where the new list is long enough.
				int currSel = cbCondition.SelectedIndex;
				cbCondition.Items.Clear();
				cbValue.Items.Clear ();

				string result = _Data.FilterQuery.GetFirstCondition();
				while(result != null)
				{
					// Conditions marked STATIC_VALUE are fixed value choices, listed by
					// Description in cbValue, not relations.
					if (!_Data.FilterQuery.GetConditionProperty ("Condition").Equals ("STATIC_VALUE"))
					{
						cbCondition.Items.Add(result);

						result = _Data.FilterQuery.GetNextCondition();
					}
					else
					{
						cbValue.Items.Add (_Data.FilterQuery.GetConditionProperty ("Description"));

						result = _Data.FilterQuery.GetNextCondition();
					}
				}
				// Example: relation 2 was selected and the new field has only two relations, so
				// the selection falls back to index 1, the last one.
				if (currSel < cbCondition.Items.Count)
				{
					cbCondition.SelectedIndex = currSel;
				}
				else
				{
					cbCondition.SelectedIndex = cbCondition.Items.Count - 1;
				}
				if (cbCondition.SelectedItem == null)
					cbCondition.SelectedItem = cbCondition.Items[0];

				// Set the state of the value field from the selected relation's validation method
				string selectedItem = _Data.FilterQuery.GetFirstCondition();
				if (selectedItem != null)
				{
					// Moves the cursor to the condition whose name matches the selected relation,
					// skipping empty names, so the ValidationMethod read next belongs to that
					// relation.
					while(cbCondition.SelectedItem.ToString().Equals(selectedItem) == false || selectedItem == "")
					{
						selectedItem = _Data.FilterQuery.GetNextCondition();
					}
					string valMethod = _Data.FilterQuery.GetConditionProperty("ValidationMethod");
					if (valMethod.Equals("NoValue"))
					{
						edValue.Enabled = false;
					}
					else
					{
						edValue.Enabled = true;
					}
				}
			}

			if (IsFirst == true)
			{
				cbLinkOperator.Enabled=false;
				lblLinkOperator.Enabled=false;
			}
			
			if (cbValue.Visible == true && cbValue.Items.Count > 0)
			{
				cbValue.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Returns false after showing a warning and focusing the value box; returns true without
		/// checks when the field's query cannot be found.
		/// </summary>
		private bool validateData(bool silent)
		{
			FilterItem filterItem = cbFilterField.SelectedItem as FilterItem;

			if (_Data.FilterQuery.MoveToQuery (filterItem.ToString()))
			{
				string selectedItem = _Data.FilterQuery.GetFirstCondition();

				// Find the validation method of the selected relation
				while(cbCondition.SelectedItem.ToString().Equals(selectedItem) == false || selectedItem == "")
				{
					selectedItem = _Data.FilterQuery.GetNextCondition();
				}
				string valMethod = _Data.FilterQuery.GetConditionProperty("ValidationMethod");
				switch (valMethod)
				{
					// NoValue and AllowEmptyValue accept any value, including empty text.
					case "NoValue":
						break;
					case "AllowEmptyValue":
						break;
					case "NoInvalidChars":
						if (edValue.Visible == true && edValue.Text.Trim().Length == 0)
						{
							MessageBox.Show(this, _Strings.GetString("IDS_ERROR_VALUE"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edValue.Focus();
							return false;
						}
						// The value is rejected at the first of these characters, taken in this
						// order, that appears anywhere in the text, and that character is named in
						// the message.
						string badChars = @"[!@#$%^&*~<>?\/:.{}+=']";
						for(int i=0; i < badChars.Length; i++)
						{
							if (edValue.Text.IndexOf(badChars[i].ToString()) != -1)
							{
								MessageBox.Show(this, _Strings.GetString("IDS_ERROR_INVALID_CHARS") + badChars[i].ToString(), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
								edValue.Focus();
								return false;
							}
						}
						break;
					// The trimmed text must parse as an int greater than zero: "0" and "-5" fail
					// the range check, and "abc" fails in the parse.
					case "PositiveNumber":
						int number = -1;
						try 
						{
							number = int.Parse(edValue.Text.Trim());
						}
						catch(Exception)
						{
							MessageBox.Show(this, _Strings.GetString("IDS_ERROR_INVALID_NUMBER"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edValue.Focus();
							return false;
						}
						if (number <= 0 )
						{
							MessageBox.Show(this, _Strings.GetString("IDS_ERROR_INVALID_NUMBER"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edValue.Focus();
							return false;
						}
						break;
					case "TcpUdpPort":
						int port = -1;
						try 
						{
							port = int.Parse(edValue.Text.Trim());
						}
						catch(Exception)
						{
							MessageBox.Show(this, _Strings.GetString("IDS_INVALIDPORTNUMBER"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							edValue.Focus();
							return false;
						}
						// Valid ports are 1 to 65535, so "70000" and "0" are both rejected.
						if (port <= 0 || port > 65535)
						{
							MessageBox.Show(this, _Strings.GetString("IDS_INVALIDPORTNUMBER"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edValue.Focus();
							return false;
						}
						break;
					default:
						// Relations without a recognised ValidationMethod only require non-empty
						// text when the free-text box is in use.
						if (edValue.Visible == true && edValue.Text.Trim().Length == 0)
						{
							MessageBox.Show(this, _Strings.GetString("IDS_ERROR_VALUE"), _Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edValue.Focus();
							return false;
						}
						break;
				}
				return true;
			}
			
			return true;
		}

		private void EditFilterDialog_Load(object sender, System.EventArgs e)
		{
			Text =			Strings.GetString("IDS_WIZARFILTERDLG_TITLE");
			label1.Text =	Strings.GetString("IDS_WIZARFILTERDLG_HEADER1");
			label2.Text =	Strings.GetString("IDS_WIZARFILTERDLG_FILTER");
			label3.Text =	Strings.GetString("IDS_WIZARFILTERDLG_RELATION");
			// These localized relations are placeholders; selecting the first field below makes
			// LoadConditions replace them with the field's own relations.
			cbCondition.Items.Clear();
			cbCondition.Items.Add(Strings.GetString("IDS_WIZARFILTERDLG_EQUAL"));
			cbCondition.Items.Add(Strings.GetString("IDS_WIZARFILTERDLG_NOTEQUAL"));
			cbCondition.Items.Add(Strings.GetString("IDS_WIZARFILTERDLG_INCLUDES"));
			label4.Text =	Strings.GetString("IDS_WIZARFILTERDLG_VALUE");
			lblLinkOperator.Text= Strings.GetString("IDS_WIZARFILTERDLG_CONDITION");
			cbLinkOperator.Items.Clear();
			cbLinkOperator.Items.Add(Strings.GetString("IDS_WIZARFILTERDLG_AND"));
			cbLinkOperator.Items.Add(Strings.GetString("IDS_WIZARFILTERDLG_OR"));
			
			FillConditionsCombo();

			// FilterQuery must yield at least one query, since index 0 is selected here; this
			// selection raises SelectedIndexChanged and so runs LoadConditions.
			cbFilterField.SelectedIndex = 0;
			cbCondition.SelectedIndex = 0;
			cbLinkOperator.SelectedIndex = 0;

			// Editing restores the passed item into the controls; adding creates an empty item to
			// fill in on OK.
			if (_ConditionItem != null)
			{
				UpdateDialogData();
			}
			else
			{
				_ConditionItem = new FilterConditionsPage.ConditionItem();
			}
		}

		private void cbFilterField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LoadConditions();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// btnOk has no DialogResult of its own, so a failed validation leaves the dialog open
			// for correction.
			if (validateData(true) == false)
				return;

			// Setting DialogResult closes the modal dialog only after this handler returns, so
			// UpdateConditionItem still runs first.
			this.DialogResult = DialogResult.OK;

			UpdateConditionItem();
		}

		private void UpdateConditionItem()
		{
			FilterItem filterItem = cbFilterField.SelectedItem as FilterItem;

			_ConditionItem.Name = filterItem.ToString();
			_ConditionItem.ImageIndex = filterItem.ImageIndex;
			// The relation is stored both as its index and as its text; UpdateDialogData restores
			// it by index.
			_ConditionItem.Condition = cbCondition.SelectedIndex;
			_ConditionItem.StrCondition = cbCondition.SelectedItem as string;
			// Free-text values have no separate stored value, so realValue is cleared.
			if (edValue.Visible == true)
			{
				_ConditionItem.Value = edValue.Text.Trim();
				_ConditionItem.realValue = "";
			}
			else if (_Data.FilterQuery.MoveToQuery (filterItem.ToString()))
			{
				_ConditionItem.Value = _Data.FilterQuery.GetConditionProperty ("value");

				string result = _Data.FilterQuery.GetFirstCondition();
				while(result != null)
				{
					// For a fixed choice, the STATIC_VALUE condition whose Description matches the
					// shown text supplies Description as Value and its Value property as
					// realValue.
					if (_Data.FilterQuery.GetConditionProperty ("Condition").Equals ("STATIC_VALUE") &&
						_Data.FilterQuery.GetConditionProperty ("Description").Equals (cbValue.Text))
					{
						_ConditionItem.Value = _Data.FilterQuery.GetConditionProperty ("Description");
						_ConditionItem.realValue = _Data.FilterQuery.GetConditionProperty ("Value");
					}
					result = _Data.FilterQuery.GetNextCondition();
				}
			}
			// The operator is stored as its displayed text, which UpdateDialogData later looks up
			// again.
			_ConditionItem.Operator = cbLinkOperator.SelectedItem as string;
		}

		private void UpdateDialogData()
		{
			foreach(FilterItem item in cbFilterField.Items)
			{
				// Field names are matched ignoring case; selecting the match runs LoadConditions,
				// which sets which value control is visible before the checks below.
				if (string.Compare (item.ToString(), _ConditionItem.Name, true) == 0)
				{
					cbFilterField.SelectedItem = item;
					break;
				}
			}
			cbCondition.SelectedIndex = _ConditionItem.Condition;
			if (edValue.Visible == true)
			{
				edValue.Text = _ConditionItem.Value;
			}
			if (cbValue.Visible == true)
			{
				// IndexOf gives -1 when the stored value is no longer offered, leaving no choice
				// selected.
				cbValue.SelectedIndex = cbValue.Items.IndexOf (_ConditionItem.Value);
			}
			cbLinkOperator.SelectedIndex = cbLinkOperator.Items.IndexOf (_ConditionItem.Operator);
			// An unknown stored operator falls back to the first entry.
			if (cbLinkOperator.SelectedIndex == -1)
				cbLinkOperator.SelectedIndex = 0;
		}

		/// <summary>
		/// Also raised while LoadConditions sets the selection, so edValue is enabled or disabled
		/// for the relation in effect at every change.
		/// </summary>
		private void cbCondition_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FilterItem filterItem = cbFilterField.SelectedItem as FilterItem;

			if (_Data.FilterQuery.MoveToQuery (filterItem.ToString()))
			{
				if (cbCondition.SelectedItem == null)
					cbCondition.SelectedItem = cbCondition.Items[0];
				// Set the state of the value field from the selected relation's validation method
				string selectedItem = _Data.FilterQuery.GetFirstCondition();
				if (selectedItem != null)
				{
					while(cbCondition.SelectedItem.ToString().Equals(selectedItem) == false || selectedItem == "")
					{
						selectedItem = _Data.FilterQuery.GetNextCondition();
					}
					string valMethod = _Data.FilterQuery.GetConditionProperty("ValidationMethod");
					if (valMethod.Equals("NoValue"))
					{
						edValue.Enabled = false;
					}
					else
					{
						edValue.Enabled = true;
					}
				}
			}
		}

		private void edValue_EnabledChanged(object sender, System.EventArgs e)
		{
			// Clearing the text when disabled keeps a NoValue relation from carrying over old text
			// into the saved item.
			if (edValue.Enabled == false)
				edValue.Text = "";
		}

		/// <summary>
		/// Holds one combo entry; ToString returns the query name, which is both the displayed text
		/// and the key passed to MoveToQuery.
		/// </summary>
		internal class FilterItem
		{
			private string _Text;
			private int _ImageIndex;
			
			public FilterItem(string text, int image)
			{
				_Text = text;
				_ImageIndex = image;
			}
		
			public override string ToString()
			{
				return _Text;
			}
		
			public int ImageIndex
			{
				get{ return _ImageIndex; }
			}
		}
	}
}
