// Stand-in for the report centre's plug-in SDK (CommInterface): the interfaces through which
// the host program and a report plug-in talk, and the menu and toolbar actions a plug-in offers.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CommInterface
{
	/// <summary>
	/// Called with the ActionItem that was clicked.
	/// </summary>
	public delegate void EventOnAction(object sender);

	public interface IPlugin
	{
		Bitmap Icon { get; }
		UserControl PluginControl { get; }
		void Initialize();
		ActionsCollection ContextMenuActions { get; }
		ActionsCollection ToolbarActions { get; }
		int OnRequest(IPlugin ipFrom, string sRequest, object[] oParams);
	}

	/// <summary>
	/// What the host does for a plug-in: its nodes in the explorer tree, and the requests it
	/// carries to the main application or to another plug-in.
	/// </summary>
	public interface IFramework
	{
		void AddSubnodes(IPlugin plugin, string sParentId, string sPluginId, string sName, string sId, string sIcon, string sSelectedIcon, bool bExpand, bool bSelect);
		int SendRequest(IPlugin ipFrom, string sTarget, string sRequest, bool bWait, params object[] oParams);
		void DeleteNode(string sId);
	}

	public class ActionItem
	{
		public string Name;
		public string Text;
		public bool BeginGroup;
		public Bitmap Image;
		public EventOnAction OnAction;
		public ActionsCollection SubActions = new ActionsCollection();

		public void Invoke()
		{
			if (OnAction != null)
				OnAction(this);
		}
	}

	public class ActionsCollection : CollectionBase
	{
		public ActionItem this[int index]
		{
			get { return (ActionItem)List[index]; }
		}

		public ActionItem Add(string sName, string sText, bool bBeginGroup)
		{
			return Add(sName, sText, bBeginGroup, null, null);
		}

		public ActionItem Add(string sName, string sText, bool bBeginGroup, EventOnAction onAction)
		{
			return Add(sName, sText, bBeginGroup, null, onAction);
		}

		public ActionItem Add(string sName, string sText, bool bBeginGroup, Bitmap image, EventOnAction onAction)
		{
			ActionItem item = new ActionItem();
			item.Name = sName;
			item.Text = sText;
			item.BeginGroup = bBeginGroup;
			item.Image = image;
			item.OnAction = onAction;
			List.Add(item);
			return item;
		}
	}
}
