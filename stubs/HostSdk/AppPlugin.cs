// Stand-in for the report centre's plug-in base (AppPlugin): the state the host keeps for a
// report plug-in, the paths of its files, and the host's own checks. The licence check always
// refuses: the licensing service is not part of this repository.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CommInterface;
using reporterCRMI;

namespace AppPlugin
{
	public abstract class AppPlugIn
	{
		public enum MenuType { MENU, TOOLBAR }

		protected string m_sMainPluginId;
		protected PluginConfig m_plugin;
		protected string m_sConfigFile;
		protected string m_sDataFile;
		protected string m_strItemId = "";
		protected string m_sDatabaseType = "DB_MSSQLSERVER";
		protected bool m_bLoading;
		protected Hashtable m_hGeneratedReportPlugins = new Hashtable();
		protected IFramework _Framework;
		protected ResStrings Strings;
		private UserControl m_PluginControl;

		/// <summary>
		/// Set by the host before it shows the plug-in's nodes.
		/// </summary>
		public IFramework Framework
		{
			set { _Framework = value; }
		}

		/// <summary>
		/// The id of the node selected in the host's tree.
		/// </summary>
		public string ItemId
		{
			get { return m_strItemId; }
			set { m_strItemId = value; }
		}

		public abstract Bitmap GetIcon(string p_strImageIndex);
		public abstract string GetSQLForSubReport(string p_sSubreport, string[] p_saConditions);
		public abstract string[] GetInstantParamList(string sRunCondition, string sConnectionString, string sDatabaseType, UserControl AppCtrl);
		public abstract string GetPropertyPageTitle(bool bAddFilter);
		public abstract IEntityPlugin GetReportParams();
		public abstract string GetSqlString(string p_sQueryId, string[] p_strConditions);
		public abstract int EditScheduledDefaultReportSettings(string sScheduleId);

		public string GetDatabaseType()
		{
			return m_sDatabaseType;
		}

		protected void CreateBrowserPlugin()
		{
			Strings = new ResStrings(m_plugin.ModuleStringsFile);
			m_PluginControl = new UserControl();
		}

		protected UserControl GetPluginControl()
		{
			return m_PluginControl;
		}

		/// <summary>
		/// The host's licence check. No licence can be had here, so it tells the user and refuses.
		/// </summary>
		protected bool GetValidLicenseKey()
		{
			MessageBox.Show("No valid licence key is installed for " + m_plugin.ProductName + ".", m_plugin.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return false;
		}

		protected bool IsSchedulingServiceRunning()
		{
			return true;
		}

		protected void LoadReport(string sItemId, string sRunCondition)
		{
			_Framework.SendRequest((IPlugin)this, "MainApp", "LoadReport", false, sItemId, sRunCondition);
		}

		protected void RenameNodeOnly(string sName)
		{
			_Framework.SendRequest((IPlugin)this, "MainApp", "RenameNode", false, m_strItemId, sName);
		}

		protected int OnRequest(IPlugin ipFrom, string sRequest, object[] oParams)
		{
			return 0;
		}
	}

	/// <summary>
	/// The report parameters the host's scheduler asks a plug-in for.
	/// </summary>
	public interface IEntityPlugin
	{
		UserControl PluginControl { get; }
		string[] GetDataParam(AppPlugIn p_appPlugIn, ScheduleSettings schedSettings, string m_sConnectionString, string sDatabaseType, Filter filter);
		string[,] GetParametersValues(ScheduleSettings schedSettings, string runCondition, Filter filter);
	}

	/// <summary>
	/// Where the host keeps its files. Folder is the program's folder unless set.
	/// </summary>
	public static class Config
	{
		public static string Folder = AppDomain.CurrentDomain.BaseDirectory;

		public static string ScheduledReportsFile
		{
			get { return Path.Combine(Folder, "ScheduledReports.xml"); }
		}
	}

	/// <summary>
	/// The files of an installed plug-in, in the Data folder beside the host.
	/// </summary>
	public class PluginConfig
	{
		public string PluginConfigFile;
		public string PluginDataFile;
		public string PluginQueriesFile;
		public string FilterQueriesFile;
		public string SettingsXMLFile;
		public string ModuleStringsFile;
		public string ImagesFolder;

		public PluginConfig(string sPluginId)
		{
			string folder = Path.Combine(Config.Folder, "Data");
			PluginConfigFile = Path.Combine(folder, "Config.xml");
			PluginDataFile = Path.Combine(folder, "Data.xml");
			PluginQueriesFile = Path.Combine(folder, "Queries.xml");
			FilterQueriesFile = Path.Combine(folder, "FilterQueries.xml");
			SettingsXMLFile = Path.Combine(folder, "Settings.xml");
			ModuleStringsFile = Path.Combine(folder, "Strings.xml");
			ImagesFolder = Path.Combine(folder, "Images");
		}

		/// <summary>
		/// Read from the settings file when asked for, not each time a PluginConfig is made.
		/// </summary>
		public string ProductName
		{
			get { return PluginImages.Setting(SettingsXMLFile, "General", "ProductName"); }
		}
	}

	/// <summary>
	/// The image files of the plug-in's toolbar buttons, named in its settings file.
	/// </summary>
	public class PluginImages
	{
		private string _SettingsFile;
		private string _ImagesFolder;

		public PluginImages(string sSettingsFile, string sImagesFolder)
		{
			_SettingsFile = sSettingsFile;
			_ImagesFolder = sImagesFolder;
		}

		public string GetImageFile(string sName)
		{
			return Path.Combine(_ImagesFolder, Setting(_SettingsFile, "Images", sName));
		}

		internal static string Setting(string file, string section, string id)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			XmlNode node = document.SelectSingleNode("PluginConfiguration/Configuration[@Section='" + section + "']/setting[@id='" + id + "']");
			return node == null ? "" : node.InnerText;
		}
	}
}
