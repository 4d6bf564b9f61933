// Stand-in for the report centre's main window, the host program that loads report plug-ins.
// It does the host's part for the report plug-in and no more: a tree of the plug-in's nodes
// (default reports with their custom reports, favourites, scheduled reports), the selected
// node handed to the plug-in, the plug-in's context menu and toolbar, the plug-in's requests,
// and a scheduled report run now the way the host's scheduler would, its SQL and cover-page
// values shown as text. Report rendering and the report database are not part of it.
// Arguments: [node id [action name]] select a node and invoke one of its actions.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AppPlugin;
using CommInterface;
using ESECPlugIn;
using reporterCRMI;

namespace Host
{
	public class MainWindow : Form, IFramework
	{
		private const string ReportsNode = "mainPluginESEC4Id";
		private const string FavoritesNode = "Favorites";
		private const string SchedulesNode = "ScheduledReports";

		private delegate int Request(IPlugin ipFrom, string sTarget, string sRequest, bool bWait, object[] oParams);

		private PlugInClass _Plugin = new PlugInClass();
		private PluginConfig _Config = new PluginConfig(ReportsNode);
		private string[] _Args;
		private TreeView tree = new TreeView();
		private ToolStrip toolbar = new ToolStrip();
		private ContextMenuStrip menu = new ContextMenuStrip();
		private TextBox output = new TextBox();
		private ImageList images = new ImageList();

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainWindow(args));
		}

		public MainWindow(string[] args)
		{
			_Args = args;
			Text = _Config.ProductName;
			ClientSize = new Size(760, 520);
			output.Multiline = true;
			output.ReadOnly = true;
			output.ScrollBars = ScrollBars.Vertical;
			output.Dock = DockStyle.Bottom;
			output.Height = 190;
			tree.Dock = DockStyle.Fill;
			tree.ImageList = images;
			tree.HideSelection = false;
			tree.ContextMenuStrip = menu;
			tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
			tree.NodeMouseClick += new TreeNodeMouseClickEventHandler(tree_NodeMouseClick);
			menu.Opening += new System.ComponentModel.CancelEventHandler(menu_Opening);
			Controls.Add(tree);
			Controls.Add(toolbar);
			Controls.Add(output);
			Shown += new EventHandler(MainWindow_Shown);

			_Plugin.Framework = this;
			LoadTree();
		}

		#region IFramework

		public void AddSubnodes(IPlugin plugin, string sParentId, string sPluginId, string sName, string sId, string sIcon, string sSelectedIcon, bool bExpand, bool bSelect)
		{
			SendRequest(plugin, "MainApp", "AddSubnodes", false, sParentId, sName, sId, sIcon);
		}

		public void DeleteNode(string sId)
		{
			SendRequest(null, "MainApp", "DeleteNode", false, sId);
		}

		/// <summary>
		/// Requests may come from the plug-in's worker threads; they are carried out on the
		/// window's thread.
		/// </summary>
		public int SendRequest(IPlugin ipFrom, string sTarget, string sRequest, bool bWait, params object[] oParams)
		{
			if (InvokeRequired)
				return (int)Invoke(new Request(SendRequest), ipFrom, sTarget, sRequest, bWait, oParams);

			Show("Request to " + sTarget + ": " + sRequest + " " + string.Join(", ", Array.ConvertAll(oParams, Convert.ToString)));
			switch (sRequest)
			{
				case "AddSubnodes":
					foreach (TreeNode parent in tree.Nodes.Find((string)oParams[0], true))
						AddNode(parent.Nodes, (string)oParams[2], (string)oParams[1], (string)oParams[3]);
					break;
				case "AddFavoriteReport":
					AddNode(tree.Nodes[FavoritesNode].Nodes, (string)oParams[2], (string)oParams[1], (string)oParams[3]);
					break;
				case "DeleteNode":
				case "RemoveFavoriteReport":
					foreach (TreeNode node in tree.Nodes.Find((string)oParams[0], true))
						node.Remove();
					break;
				case "RenameNode":
					foreach (TreeNode node in tree.Nodes.Find((string)oParams[0], true))
						node.Text = (string)oParams[1];
					break;
				case "RefreshScheduledList":
				case "AddNewScheduledReport":
					LoadSchedules();
					break;
				case "UpdateToolbar":
					BuildToolbar();
					break;
			}
			return 0;
		}

		#endregion

		private void LoadTree()
		{
			tree.Nodes.Clear();
			TreeNode reports = tree.Nodes.Add(ReportsNode, _Config.ProductName);
			TreeNode favorites = tree.Nodes.Add(FavoritesNode, "Favorites");
			tree.Nodes.Add(SchedulesNode, "Scheduled reports");

			XmlDocument config = Load(_Config.PluginConfigFile);
			XmlDocument data = Load(_Config.PluginDataFile);
			foreach (XmlElement tool in config.DocumentElement.SelectNodes("tool"))
			{
				string id = tool.GetAttribute("id");
				string icon = tool.GetAttribute("imageIndex");
				TreeNode node = AddNode(reports.Nodes, id, tool.GetAttribute("name"), icon);
				if (tool.GetAttribute("favorite") == "1")
					AddNode(favorites.Nodes, "fav" + id, node.Text, icon);
				foreach (XmlElement filter in data.DocumentElement.SelectNodes("tool[@toolId='" + id + "']/filter[@id!='']"))
				{
					AddNode(node.Nodes, filter.GetAttribute("id"), filter.GetAttribute("name"), icon);
					if (filter.GetAttribute("favorite") == "1")
						AddNode(favorites.Nodes, "fav" + filter.GetAttribute("id"), filter.GetAttribute("name"), icon);
				}
			}
			LoadSchedules();
			tree.ExpandAll();
		}

		private void LoadSchedules()
		{
			TreeNode schedules = tree.Nodes[SchedulesNode];
			schedules.Nodes.Clear();
			foreach (XmlElement report in Load(Config.ScheduledReportsFile).DocumentElement.SelectNodes("report"))
			{
				TreeNode[] parent = tree.Nodes[ReportsNode].Nodes.Find(report.GetAttribute("parentID"), true);
				string title = ((XmlElement)report.SelectSingleNode("tabGeneral")).GetAttribute("reportTitle");
				AddNode(schedules.Nodes, report.GetAttribute("id"), title, parent.Length > 0 ? parent[0].ImageKey : "");
			}
			schedules.Expand();
		}

		/// <summary>
		/// Node icons come from the plug-in's GetIcon, keyed by the image file's name.
		/// </summary>
		private TreeNode AddNode(TreeNodeCollection nodes, string id, string text, string icon)
		{
			string key = Path.GetFileName(icon.Replace('\\', '/'));
			if (key.Length > 0 && !images.Images.ContainsKey(key))
				images.Images.Add(key, _Plugin.GetIcon(key));
			return nodes.Add(id, text, key, key);
		}

		private static XmlDocument Load(string file)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document;
		}

		private bool IsScheduleNode(TreeNode node)
		{
			return node != null && node.Parent != null && node.Parent.Name == SchedulesNode;
		}

		private bool IsPluginNode(TreeNode node)
		{
			return node != null && (node.Name.StartsWith("rep") || node.Name.StartsWith("filter") || node.Name.StartsWith("fav"));
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (IsPluginNode(e.Node))
				_Plugin.ItemId = e.Node.Name;
			BuildToolbar();
		}

		private void tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				tree.SelectedNode = e.Node;
		}

		private void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menu.Items.Clear();
			AddItems(menu.Items, Actions(false));
			e.Cancel = menu.Items.Count == 0;
		}

		/// <summary>
		/// The plug-in's actions for its nodes; the host's own for a scheduled report.
		/// </summary>
		private ActionsCollection Actions(bool toolbarActions)
		{
			ActionsCollection actions = new ActionsCollection();
			TreeNode node = tree.SelectedNode;
			if (IsPluginNode(node))
				return toolbarActions ? ((IPlugin)_Plugin).ToolbarActions : ((IPlugin)_Plugin).ContextMenuActions;
			if (IsScheduleNode(node))
			{
				actions.Add("Schedule:Edit", "Edit schedule...", false, new EventOnAction(EditSchedule));
				actions.Add("Schedule:RunNow", "Run now", false, new EventOnAction(RunSchedule));
			}
			return actions;
		}

		private void AddItems(ToolStripItemCollection items, ActionsCollection actions)
		{
			foreach (ActionItem action in actions)
			{
				if (action.BeginGroup && items.Count > 0)
					items.Add(new ToolStripSeparator());
				ToolStripMenuItem item = new ToolStripMenuItem(action.Text, action.Image, new EventHandler(item_Click));
				item.Tag = action;
				AddItems(item.DropDownItems, action.SubActions);
				items.Add(item);
			}
		}

		private void BuildToolbar()
		{
			toolbar.Items.Clear();
			foreach (ActionItem action in Actions(true))
			{
				if (action.BeginGroup && toolbar.Items.Count > 0)
					toolbar.Items.Add(new ToolStripSeparator());
				ToolStripButton button = new ToolStripButton(action.Text, action.Image, new EventHandler(item_Click));
				button.Tag = action;
				toolbar.Items.Add(button);
			}
		}

		private void item_Click(object sender, EventArgs e)
		{
			((ActionItem)((ToolStripItem)sender).Tag).Invoke();
		}

		private void MainWindow_Shown(object sender, EventArgs e)
		{
			if (_Args.Length == 0)
				return;
			TreeNode[] nodes = tree.Nodes.Find(_Args[0], true);
			if (nodes.Length > 0)
				tree.SelectedNode = nodes[0];
			if (_Args.Length > 1)
				BeginInvoke(new MethodInvoker(InvokeArgumentAction));
		}

		private void InvokeArgumentAction()
		{
			ActionItem action = Find(Actions(false), _Args[1]);
			if (action == null)
				action = Find(Actions(true), _Args[1]);
			if (action != null)
				action.Invoke();
			else
				Show("No action " + _Args[1] + " on node " + _Args[0]);
		}

		private static ActionItem Find(ActionsCollection actions, string name)
		{
			foreach (ActionItem action in actions)
			{
				ActionItem found = action.Name == name ? action : Find(action.SubActions, name);
				if (found != null)
					return found;
			}
			return null;
		}

		private void EditSchedule(object sender)
		{
			_Plugin.EditScheduledDefaultReportSettings(tree.SelectedNode.Name);
			LoadSchedules();
		}

		/// <summary>
		/// What the host's scheduler does when a schedule is due: the plug-in's data parameters
		/// and cover-page values for the schedule, and the report's SQL filled with them.
		/// </summary>
		private void RunSchedule(object sender)
		{
			string id = tree.SelectedNode.Name;
			Framework schedules = new Framework();
			schedules.SetXMLFileName(Config.ScheduledReportsFile);
			ScheduleSettings settings = schedules.ScheduleReports;
			settings.MoveToReport(id);
			string parentId = settings.GetProperty("parentID");

			Framework data = new Framework();
			data.SetXMLFileName(_Config.PluginDataFile);
			FilterFramework filters = data.LNSSData;
			filters.MoveToTool(parentId);
			Filter filter = parentId.StartsWith("filter") ? filters.FindFilter(parentId) : filters.GetDefaultFilter();

			IEntityPlugin reportParams = _Plugin.GetReportParams();
			string[] conditions = reportParams.GetDataParam(_Plugin, settings, "", _Plugin.GetDatabaseType(), filter);
			settings.MoveToReport(id);
			string[,] values = reportParams.GetParametersValues(settings, "Custom", filter);

			StringBuilder text = new StringBuilder("Schedule " + id + " of " + parentId + ":" + Environment.NewLine);
			text.AppendLine(_Plugin.GetSqlString(filter.GetProperty("queryId"), conditions));
			for (int i = 0; values != null && i < values.GetLength(0); i++)
				text.AppendLine(values[i, 0] + " = " + values[i, 1]);
			Show(text.ToString());
		}

		private void Show(string text)
		{
			output.AppendText(text + Environment.NewLine);
			Console.WriteLine(text);
		}
	}
}
