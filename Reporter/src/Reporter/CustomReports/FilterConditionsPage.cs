/*
 * Keeps the condition rows of a report filter in _Items, one ConditionItem each, and redraws the
 * list view as a copy of them. InitializePage fills _Items once, either from the edited filter or,
 * for a new report, from the default filter of the report's tool. It matches each row against the
 * field definitions in FilterQuery. Add and Edit go through EditFilterDialog, and Remove drops a
 * row. SaveData replaces the filter's name and rows with what _Items holds.
 */
namespace Reporter.CustomReports
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using reporterCRMI;

	/// <summary>
	/// Wizard page for the custom report's name and the condition rows that filter it.
	/// </summary>
	public class FilterConditionsPage : UserControl, IWizardPage
	{
		/// <summary>
		/// One condition row as EditFilterDialog edits it. Operator holds the shown text of the
		/// link operator; the filter stores it as AND or OR.
		/// </summary>
		public class ConditionItem
		{
			public string Name;
			public int ImageIndex;
			/// <summary>
			/// Position of StrCondition among the field's conditions, not counting STATIC_VALUE
			/// entries; it is 0 when the field or condition is not found.
			/// </summary>
			public int Condition;
			public string StrCondition;
			public string Value;
			public string realValue;
			public string Operator;
		}

		private ResStrings _Strings;
		private WizardData _Data;
		/// <summary>
		/// Makes InitializePage load only on the first call, since the wizard calls it each time
		/// this page is shown; later visits keep the edited rows and the columns already added.
		/// </summary>
		private bool _IsInitialized;
		private ArrayList _Items = new ArrayList();
		private Panel panelTop;
		private Label lblCheckTitle;
		private Label lblCheckDescription;
		private Label lblName;
		private TextBox edName;
		private ListView lvConditions;
		private Button btnAdd;
		private Button btnEdit;
		private Button btnRemove;

		public FilterConditionsPage()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			panelTop = new Panel();
			lblCheckTitle = new Label();
			lblCheckDescription = new Label();
			lblName = new Label();
			edName = new TextBox();
			lvConditions = new ListView();
			btnAdd = new Button();
			btnEdit = new Button();
			btnRemove = new Button();

			panelTop.BackColor = Color.White;
			panelTop.Dock = DockStyle.Top;
			panelTop.Size = new Size(495, 64);
			panelTop.Controls.AddRange(new Control[] { lblCheckTitle, lblCheckDescription });
			lblCheckTitle.Font = new Font("Microsoft Sans Serif", 8.5F, FontStyle.Bold);
			lblCheckTitle.Location = new Point(16, 10);
			lblCheckTitle.Size = new Size(408, 17);
			lblCheckDescription.Location = new Point(34, 32);
			lblCheckDescription.Size = new Size(440, 28);
			lblName.Location = new Point(34, 78);
			lblName.Size = new Size(120, 16);
			edName.Location = new Point(160, 76);
			edName.Size = new Size(300, 20);
			edName.MaxLength = 100;
			lvConditions.Location = new Point(34, 108);
			lvConditions.Size = new Size(340, 190);
			lvConditions.View = View.Details;
			lvConditions.FullRowSelect = true;
			lvConditions.HideSelection = false;
			lvConditions.MultiSelect = false;
			lvConditions.DoubleClick += new EventHandler(btnEdit_Click);
			btnAdd.Location = new Point(385, 108);
			btnEdit.Location = new Point(385, 138);
			btnRemove.Location = new Point(385, 168);
			btnAdd.Click += new EventHandler(btnAdd_Click);
			btnEdit.Click += new EventHandler(btnEdit_Click);
			btnRemove.Click += new EventHandler(btnRemove_Click);

			Controls.AddRange(new Control[] { panelTop, lblName, edName, lvConditions, btnAdd, btnEdit, btnRemove });
			Name = "FilterConditionsPage";
			Size = new Size(495, 313);
		}

		public ResStrings Strings
		{
			get { return _Strings; }
			set { _Strings = value; }
		}

		public WizardData Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		public Control Page
		{
			get { return this; }
		}

		public int InitializePage()
		{
			if (_IsInitialized)
				return 1;
			_IsInitialized = true;

			lblCheckTitle.Text = Strings.GetString("IDS_WIZARDFILTER_TITLE");
			lblCheckDescription.Text = Strings.GetString("IDS_WIZARDFILTER_HEADER");
			lblName.Text = Strings.GetString("IDS_WIZARDFILTER_NAME");
			btnAdd.Text = Strings.GetString("IDS_WIZARDFILTER_ADD");
			btnEdit.Text = Strings.GetString("IDS_WIZARDFILTER_EDIT");
			btnRemove.Text = Strings.GetString("IDS_WIZARDFILTER_REMOVE");
			lvConditions.Columns.Add(Strings.GetString("IDS_WIZARDFILTER_OPERATOR"), 50, HorizontalAlignment.Left);
			lvConditions.Columns.Add(Strings.GetString("IDS_WIZARFILTERDLG_FILTER"), 100, HorizontalAlignment.Left);
			lvConditions.Columns.Add(Strings.GetString("IDS_WIZARFILTERDLG_RELATION"), 85, HorizontalAlignment.Left);
			lvConditions.Columns.Add(Strings.GetString("IDS_WIZARFILTERDLG_VALUE"), 100, HorizontalAlignment.Left);

			try
			{
				Filter filter;
				if (_Data.Type == WizardType.EditReport)
				{
					filter = _Data.FilterFramework.FindFilter(_Data.FilterId);
					edName.Text = filter.GetProperty("name", false);
				}
				else
				{
					_Data.FilterFramework.MoveToTool(_Data.ReportId);
					filter = _Data.FilterFramework.GetDefaultFilter();
				}
				for (bool row = filter.MoveFirstQuery(); row; row = filter.MoveNextQuery())
					_Items.Add(LoadItem(filter));
			}
			catch (Exception e)
			{
				// A load failure is logged and reported as -1. Because _IsInitialized is already
				// set, a later call returns 1 without loading again.
				LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.LANDETROError, e.Message);
				return -1;
			}
			UpdateList();
			return 1;
		}

		/// <summary>
		/// A custom report needs a name: it is what the report's node shows.
		/// </summary>
		public bool ValidateData()
		{
			if (edName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, Strings.GetString("IDS_ERROR_NO_NAME"), Strings.GetString("IDS_MsgBox_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				edName.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the name and the rows; the first row has no operator in front of it.
		/// </summary>
		public void SaveData(Filter filter, WizardData wizData)
		{
			filter.SetProperty("name", false, edName.Text.Trim());
			// Old rows are removed first, so a row dropped from _Items is also dropped from the
			// filter.
			filter.ClearQueries();
			for (int i = 0; i < _Items.Count; i++)
			{
				ConditionItem item = (ConditionItem)_Items[i];
				filter.AddQuery(item.Value);
				filter.SetQueryProperty("name", item.Name);
				filter.SetQueryProperty("stringcondition", item.StrCondition);
				// The first row gets no operator; each later row stores OR when its shown text
				// equals the localized OR text, and AND otherwise.
				filter.SetQueryProperty("operator", i == 0 ? "" : item.Operator == Strings.GetString("IDS_WIZARFILTERDLG_OR") ? "OR" : "AND");
				filter.SetQueryProperty("realValue", item.realValue);
				filter.SetQueryProperty("hasSampleValue", item.realValue != null && item.realValue.Length > 0 ? "1" : "0");
			}
		}

		/// <summary>
		/// Left empty because the wizard calls SaveScheduleData only for schedule types, and their
		/// page sets do not include this page.
		/// </summary>
		public void SaveScheduleData(WizardData wizData)
		{
		}

		private ConditionItem LoadItem(Filter filter)
		{
			ConditionItem item = new ConditionItem();
			item.Name = filter.GetQueryProperty("name");
			item.StrCondition = filter.GetQueryProperty("stringcondition");
			item.Value = filter.GetQueryProperty(null);
			item.realValue = filter.GetQueryProperty("realValue");
			// Any stored operator other than OR, including the first row's empty one, loads as the
			// AND text.
			item.Operator = Strings.GetString(filter.GetQueryProperty("operator") == "OR" ? "IDS_WIZARFILTERDLG_OR" : "IDS_WIZARFILTERDLG_AND");

			// The condition index counts the field's conditions as EditFilterDialog lists them,
			// without the STATIC_VALUE entries.
			FilterQuery query = _Data.FilterQuery;
			if (query.MoveToQuery(item.Name))
			{
				// A missing ImageIndex reads as null, which Convert.ToInt32 turns into 0.
				item.ImageIndex = Convert.ToInt32(query.GetQueryProperty("ImageIndex"));
				int index = 0;
				// For conditions A, a STATIC_VALUE entry and B, a row with condition B gets index
				// 1.
				for (string name = query.GetFirstCondition(); name != null; name = query.GetNextCondition())
				{
					if (query.GetConditionProperty("Condition") == "STATIC_VALUE")
						continue;
					if (name == item.StrCondition)
						item.Condition = index;
					index++;
				}
			}
			return item;
		}

		private void UpdateList()
		{
			lvConditions.Items.Clear();
			for (int i = 0; i < _Items.Count; i++)
			{
				ConditionItem item = (ConditionItem)_Items[i];
				// The operator column stays blank for the first row, matching what SaveData stores
				// for it.
				lvConditions.Items.Add(new ListViewItem(new string[] { i == 0 ? "" : item.Operator, item.Name, item.StrCondition, item.Value }));
			}
			btnEdit.Enabled = _Items.Count > 0;
			btnRemove.Enabled = _Items.Count > 0;
		}

		private int SelectedIndex
		{
			get { return lvConditions.SelectedIndices.Count > 0 ? lvConditions.SelectedIndices[0] : -1; }
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			EditFilterDialog dlg = new EditFilterDialog(_Data, null);
			dlg.Strings = Strings;
			// A row added to an empty list becomes the first row, which carries no operator.
			dlg.IsFirst = _Items.Count == 0;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				_Items.Add(dlg.Item);
				UpdateList();
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			int index = SelectedIndex;
			if (index < 0)
				return;
			EditFilterDialog dlg = new EditFilterDialog(_Data, (ConditionItem)_Items[index]);
			dlg.Strings = Strings;
			dlg.IsFirst = index == 0;
			// On OK only the list is redrawn; _Items still holds the item object that was passed
			// to the dialog.
			if (dlg.ShowDialog(this) == DialogResult.OK)
				UpdateList();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			int index = SelectedIndex;
			if (index < 0)
				return;
			// Removing the first row makes the next row first; its Operator text is kept but is
			// neither shown nor saved.
			_Items.RemoveAt(index);
			UpdateList();
		}
	}
}
