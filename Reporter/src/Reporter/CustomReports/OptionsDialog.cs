/*
 * Lays out option dialogs from the top down. Each AddRow or AddCheck puts one row at _Top and
 * moves _Top down 28 pixels. AddButtons, called last, places OK and Cancel under the rows and
 * sizes the form. OK runs the subclass's SaveOptions before closing; Cancel closes without running
 * it.
 */
namespace Reporter.CustomReports
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// Base of the Advanced page's option dialogs: labelled rows, then OK and Cancel. The edited
	/// options are handed back only on OK.
	/// </summary>
	internal abstract class OptionsDialog : Form
	{
		private ResStrings _Strings;
		private int _Top = 16;

		protected OptionsDialog(ResStrings strings, string titleId)
		{
			_Strings = strings;
			Text = strings.GetString(titleId);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Labels are read when each row is added, so setting Strings later does not relabel
		/// existing rows.
		/// </summary>
		public ResStrings Strings
		{
			get { return _Strings; }
			set { _Strings = value; }
		}

		protected abstract void SaveOptions();

		protected T AddRow<T>(string labelId, T control) where T : Control
		{
			Label label = new Label();
			label.Text = _Strings.GetString(labelId);
			// The label sits 3 pixels lower than its control so that its text lines up with the
			// control's text.
			label.Location = new Point(16, _Top + 3);
			label.Size = new Size(130, 16);
			control.Location = new Point(150, _Top);
			control.Width = 230;
			Controls.Add(label);
			Controls.Add(control);
			_Top += 28;
			return control;
		}

		protected CheckBox AddCheck(string textId, bool value)
		{
			CheckBox check = new CheckBox();
			check.Text = _Strings.GetString(textId);
			check.Checked = value;
			check.Location = new Point(16, _Top);
			check.Size = new Size(364, 20);
			Controls.Add(check);
			_Top += 28;
			return check;
		}

		/// <summary>
		/// The report formats, stored by their index.
		/// </summary>
		protected ComboBox AddFormats(int selected)
		{
			ComboBox combo = AddRow("IDS_OPTIONSDLG_FORMAT", new ComboBox());
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			// The format names come from one localized string split at semicolons, so a stored
			// format is its position in that list; an index outside the list, such as -1, selects
			// the first entry.
			combo.Items.AddRange(_Strings.GetString("IDS_OPTIONSDLG_FORMATS").Split(';'));
			combo.SelectedIndex = selected >= 0 && selected < combo.Items.Count ? selected : 0;
			return combo;
		}

		protected void AddButtons()
		{
			Button btnOk = new Button();
			Button btnCancel = new Button();
			btnOk.Text = _Strings.GetString("IDS_WIZARD_OK");
			btnCancel.Text = _Strings.GetString("IDS_WIZARD_CANCEL");
			btnOk.Location = new Point(224, _Top + 8);
			btnCancel.Location = new Point(305, _Top + 8);
			btnCancel.DialogResult = DialogResult.Cancel;
			btnOk.Click += new EventHandler(btnOk_Click);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			// With three rows _Top ends at 100, which puts the buttons at 108 and makes the client
			// area 144 high.
			ClientSize = new Size(396, _Top + 44);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			SaveOptions();
			DialogResult = DialogResult.OK;
		}
	}
}
