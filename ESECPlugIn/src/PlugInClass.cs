/*
 * Runs a report plugin that builds menu and toolbar actions from the prefix of m_strItemId ("rep",
 * "filter", or either one after "fav"). It routes those actions to handlers that run reports,
 * manage custom reports and favourites, and open scheduling wizards. SQL comes from stored queries
 * whose placeholders are replaced with conditions. Scheduling and delete actions show a modal
 * progress dialog while a foreground thread waits for a named mutex. That thread then marshals
 * back through ctrl.Invoke to raise a private event that shows the wizard. The threads share
 * wizData, dlgRes, WizardType, mut and havingMutex, so these must be set before a thread starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using GfiLogging;
using CommInterface;
using AppPlugin;
using reporterCRMI;
using ProgressDialog;
using Reporter.CustomReports;

namespace ESECPlugIn
{
	/// <summary>
	/// Implements IPlugin on top of AppPlugIn. Several IPlugin members are explicit, so the host
	/// reaches them only through the interface.
	/// </summary>
	public class PlugInClass : AppPlugIn, IPlugin
	{
		//Filename of the imagelist
		private string m_strImageIndex;

		//Contains the icons created for the buttons that are added to the plugin's toolbar
		private PluginImages m_pluginImages;

		//Dialog that opens along with a ProgressBar when a custom report is deleted
		private LoadReportDialog m_LoadReportDialog;

		/// <summary>
		/// True only while a worker thread holds the named mutex. Each action resets it to false
		/// before starting its thread, and every release sets it back, so the finally blocks
		/// release the mutex at most once.
		/// </summary>
		private bool havingMutex;

		/// <summary>
		/// A new instance is made for every action that starts a worker thread; the worker creates,
		/// waits on and releases the mutex through it.
		/// </summary>
		private MutexClass mut;

		/// <summary>
		/// Reused for different files: it loads the config file when looking up tools, but the data
		/// file in GetInstantParamList and openSpecialWizard.
		/// </summary>
		private Framework crmiFramework_config;

		private FilterQuery filterQuery;

		private Framework crmiFramework_filter;

		private Framework crmiFramework_query;

		private FilterFramework filterFramework;

		/// <summary>
		/// Set by GetInstantParamList from the selected item and read by WorkerSpecialThread, which
		/// hands it to the wizard. It is null when the item id is neither a default report nor a
		/// filter.
		/// </summary>
		private Filter filterSpecial;

		private FxTool curTool;

		/// <summary>
		/// Result of the last wizard shown. Wizard handlers write it on ctrl's thread;
		/// WorkerThread, MsgThread and GetInstantParamList read it after the wizard closes to
		/// decide on the forced-close message or a null result.
		/// </summary>
		private DialogResult dlgRes;

		/// <summary>
		/// Each of these events gets exactly one handler in the constructor. Worker threads raise
		/// them only through ctrl.Invoke, so the handler, and any wizard it shows, runs on the
		/// thread that owns ctrl.
		/// </summary>
		private event myWizardDelegate OnDelegateEditScheduledDefaultReports;

		private event myWizardDelegate OnDelegateNewScheduledDefaultReports;

		private event myWizardDelegate OnDelegateNewScheduledCustomReports;

		private event myWizardDelegate OnDelegateWizardForcedToClose;

		private event myWizardDelegate OnDelegateSpecialWizard;

		private delegate void myWizardDelegate();

		/// <summary>
		/// Control used to marshal from worker threads: the shared control from GetInvokeControl
		/// for scheduling and deletion, or the caller's AppCtrl for the custom-date wizard.
		/// </summary>
		private UserControl ctrl;

		private UserControl invokeCtrl;

		/// <summary>
		/// Wizard input built by a worker thread or by PassDataToWizard, then read by the wizard
		/// handlers on ctrl's thread. PassDataToWizard may replace it while a wizard is open.
		/// </summary>
		private WizardData wizData;

		/// <summary>
		/// Schedule id passed to EditScheduledDefaultReportSettings, kept for WorkerThread and for
		/// the EditScheduleReport case of PassDataToWizard.
		/// </summary>
		private string tempScheduleID="";

		/// <summary>
		/// Chooses the branch WorkerThread takes and the wizard kind WorkerSpecialThread builds.
		/// Because this string field shares its name with the enum, code in this class writes the
		/// enum as Reporter.CustomReports.WizardType.
		/// </summary>
		private string WizardType="";

		/// <summary>
		/// Set before the custom-date wizard thread starts and cleared by openSpecialWizard;
		/// GetInstantParamList pumps messages until it turns false.
		/// </summary>
		private bool SpecialWizardOpened;

		/// <summary>
		/// Fixes the plugin id and loads its configuration through PluginConfig. It then takes the
		/// config and data file paths from that configuration and wires each private event to its
		/// wizard or message handler.
		/// </summary>
		public PlugInClass()
		{
			m_sMainPluginId = "mainPluginESEC4Id";

			m_plugin = new PluginConfig(m_sMainPluginId);

			CreateBrowserPlugin();

			m_sConfigFile = m_plugin.PluginConfigFile;
			m_sDataFile = m_plugin.PluginDataFile;
			m_strImageIndex = "";

			// Toolbar bitmaps are later loaded from files this object resolves by key, such as
			// TOOLBAR_RUN_TODAY.
			m_pluginImages = new PluginImages(m_plugin.SettingsXMLFile, m_plugin.ImagesFolder);

			OnDelegateEditScheduledDefaultReports += new myWizardDelegate(openEditScheduledDefaultReportWizard);

			OnDelegateNewScheduledDefaultReports += new myWizardDelegate(openNewScheduledDefaultReportWizard);

			OnDelegateNewScheduledCustomReports += new myWizardDelegate(openNewScheduledCustomReportWizard);

			OnDelegateWizardForcedToClose += new myWizardDelegate(MsgThread);

			OnDelegateSpecialWizard += new myWizardDelegate(openSpecialWizard);
		}

		/// <summary>
		/// Special method that's used to return the icon of the plugin used in the "Explorer Panel".
		/// </summary>
		Bitmap IPlugin.Icon
		{
			get
			{
				Bitmap bmp;
				// An empty index yields no icon. Otherwise the Bitmap(Type, string) constructor
				// loads an embedded resource whose name is prefixed with PlugInClass's namespace,
				// so index "a.png" resolves to ESECPlugIn.Icons.a.png.
				if (m_strImageIndex.Length > 0)
					bmp = new System.Drawing.Bitmap(typeof(PlugInClass), "Icons." + m_strImageIndex);
				else
					bmp = null;
				return bmp;
			}
		}

		UserControl IPlugin.PluginControl
		{
			get
			{
				return GetPluginControl();
			}
		}

        public override Bitmap GetIcon(string p_strImageIndex)
		{
			// Icon reads the index stored here, so the property returns the icon of the most
			// recent GetIcon call, or null before any call.
			m_strImageIndex = p_strImageIndex;

			return ((IPlugin)this).Icon;
		}

		void IPlugin.Initialize()
		{
		}

		/// <summary>
		/// This method returns a list of menu items that appear when a right click is inside the Menu/Toolbar plugin
		/// *or* the right-click icon for the plugin in the Explorer pane.
		/// </summary>
		ActionsCollection IPlugin.ContextMenuActions
		{
			get
			{
				// A "fav" prefix means the item is a node in the favourites list and gets the
				// shorter favourites menu; every other id goes to the normal menu.
				if (m_strItemId.StartsWith("fav"))
					return FavoriteReportsMenu(AppPlugIn.MenuType.MENU);
				return NormalMenu(AppPlugIn.MenuType.MENU);
			}
		}

		ActionsCollection IPlugin.ToolbarActions
		{
			get
			{
				// Uses the same prefix test as ContextMenuActions, but builds toolbar items that
				// carry bitmaps.
				if (m_strItemId.StartsWith("fav"))
					return FavoriteReportsMenu(AppPlugIn.MenuType.TOOLBAR);
				return NormalMenu(AppPlugIn.MenuType.TOOLBAR);
			}
		}

		/// <summary>
		/// The action names built here are the keys EventOnAction_RunReport switches on;
		/// "Custom:Run" and "TbCustom:Run" have no case there and run with the "Custom" condition.
		/// An id that starts with neither "favrep" nor "favfilter" yields an empty collection.
		/// </summary>
		private ActionsCollection FavoriteReportsMenu(AppPlugIn.MenuType menuType)
		{
			ActionsCollection aic = new ActionsCollection();

			// The GetString calls below follow this module setting, so it is set before any of
			// them.
			Strings.SetModule("ContextMenus");

			switch (menuType)
			{
				case MenuType.MENU:
					// A favourite default report offers the five date ranges as sub-actions of
					// Run, plus removal from favourites.
					if (m_strItemId.StartsWith("favrep"))
					{
						ActionItem ai = aic.Add("Default:Run", Strings.GetString("IDS_Run"), false);
						ai.SubActions.Add("Default:RunForToday", Strings.GetString("IDS_ForToday"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForYesterday", Strings.GetString("IDS_ForYesterday"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForLast7Days", Strings.GetString("IDS_ForLast7Days"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForLast30Days", Strings.GetString("IDS_ForLast30Days"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForCustomDateRange", Strings.GetString("IDS_ForCustomDate"), false, new EventOnAction(EventOnAction_RunReport));

						aic.Add("Default:RemoveFromFavoritesList", Strings.GetString("IDS_RemoveFavList"), false, new EventOnAction(EventOnAction_RemoveFavoriteReport));

					}
					if (m_strItemId.StartsWith("favfilter"))
					{
						aic.Add("Custom:Run", Strings.GetString("IDS_Run"), false, new EventOnAction(EventOnAction_RunReport));
						aic.Add("Custom:RemoveFromFavoritesList", Strings.GetString("IDS_RemoveFavList"), false, new EventOnAction(EventOnAction_RemoveFavoriteReport));
					}
					break;

				case MenuType.TOOLBAR:
					if (m_strItemId.StartsWith("favrep"))
					{
						// The toolbar shows the same actions flat rather than nested, each with a
						// bitmap from m_pluginImages.
						aic.Add("TbDefault:RunForToday", Strings.GetString("IDS_ForToday"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_TODAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForYesterday", Strings.GetString("IDS_ForYesterday"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_YESTERDAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForLast7Days", Strings.GetString("IDS_ForLast7Days"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_LAST7DAYS")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForLast30Days", Strings.GetString("IDS_ForLast30Days"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_LAST30DAYS")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForCustomDateRange", Strings.GetString("IDS_ForCustomDate"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_YESTERDAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RemoveFromFavoritesList", Strings.GetString("IDS_RemoveFavList"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_REMOVE_FAVORITE")), new EventOnAction(EventOnAction_RemoveFavoriteReport));
					}
					if (m_strItemId.StartsWith("favfilter"))
					{
						aic.Add("TbCustom:Run", Strings.GetString("IDS_Run"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_CUSTOM")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbCustom:RemoveFromFavoritesList", Strings.GetString("IDS_RemoveFavList"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_REMOVE_FAVORITE")), new EventOnAction(EventOnAction_RemoveFavoriteReport));
					}
					break;
			}

			return aic;
		}

		/// <summary>
		/// Mirrors FavoriteReportsMenu for items outside the favourites list. Because
		/// "repPlugIn..." ids start with "rep", default reports get the date-range, favourite and
		/// new-report actions. Filter ids get run, edit, delete, favourite and scheduling. Any
		/// other id yields an empty collection.
		/// </summary>
		private ActionsCollection NormalMenu(AppPlugIn.MenuType menuType)
		{
			ActionsCollection aic = new ActionsCollection();

			Strings.SetModule("ContextMenus");

			switch (menuType)
			{
				case MenuType.MENU:
					if (m_strItemId.StartsWith("rep"))
					{
						ActionItem ai = aic.Add("Default:Run", Strings.GetString("IDS_Run"), false);
						ai.SubActions.Add("Default:RunForToday", Strings.GetString("IDS_ForToday"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForYesterday", Strings.GetString("IDS_ForYesterday"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForLast7Days", Strings.GetString("IDS_ForLast7Days"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForLast30Days", Strings.GetString("IDS_ForLast30Days"), false, new EventOnAction(EventOnAction_RunReport));
						ai.SubActions.Add("Default:RunForCustomDateRange", Strings.GetString("IDS_ForCustomDate"), false, new EventOnAction(EventOnAction_RunReport));

						aic.Add("Default:AddToFavoritesList", Strings.GetString("IDS_AddFavList"), false, new EventOnAction(EventOnAction_AddFavoriteReport));

						// New groups two actions: creating a custom report from this default
						// report and scheduling it.
						ActionItem ai2 = aic.Add("Default:New", Strings.GetString("IDS_New"), true);
						ai2.SubActions.Add("Default:NewCustomReport",
							Strings.GetString("IDS_CustomRep"), false, new EventOnAction(EventOnAction_NewCustomReport));
						ai2.SubActions.Add("Default:NewScheduledReport",
							Strings.GetString("IDS_ScheduledRep"), false, new EventOnAction(EventOnAction_NewScheduledDefaultReport));
					}
					if (m_strItemId.StartsWith("filter"))
					{
						aic.Add("Custom:Run", Strings.GetString("IDS_Run"), false, new EventOnAction(EventOnAction_RunReport));
						aic.Add("Custom:Edit", Strings.GetString("IDS_Edit"), false, new EventOnAction(EventOnAction_EditCustomReport));
						aic.Add("Custom:Delete", Strings.GetString("IDS_Delete"), false, new EventOnAction(EventOnAction_DeleteCustomReport));
						aic.Add("Custom:AddtoFavoritesList", Strings.GetString("IDS_AddFavList"), false, new EventOnAction(EventOnAction_AddFavoriteReport));

						// For a custom report, New offers only a scheduled report.
						ActionItem ai = aic.Add("Custom:New", Strings.GetString("IDS_New"), true);
						ai.SubActions.Add("Custom:NewScheduledReport",
							Strings.GetString("IDS_ScheduledRep"), false, new EventOnAction(EventOnAction_NewScheduledCustomReport));
					}
					break;

				case MenuType.TOOLBAR:
					if (m_strItemId.StartsWith("rep"))
					{
						aic.Add("TbDefault:RunForToday", Strings.GetString("IDS_ForToday"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_TODAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForYesterday", Strings.GetString("IDS_ForYesterday"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_YESTERDAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForLast7Days", Strings.GetString("IDS_ForLast7Days"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_LAST7DAYS")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForLast30Days", Strings.GetString("IDS_ForLast30Days"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_LAST30DAYS")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:RunForCustomDateRange", Strings.GetString("IDS_ForCustomDate"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_YESTERDAY")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbDefault:AddToFavoritesList", Strings.GetString("IDS_AddFavList"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_ADD_FAVORITE")), new EventOnAction(EventOnAction_AddFavoriteReport));
						aic.Add("TbDefault:NewCustomReport", Strings.GetString("IDS_NewCustomRep"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_NEW_CUSTOM")), new EventOnAction(EventOnAction_NewCustomReport));
						aic.Add("TbDefault:NewScheduledReport", Strings.GetString("IDS_NewScheduledRep"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_NEW_SCHEDULED")), new EventOnAction(EventOnAction_NewScheduledDefaultReport));
					}
					if (m_strItemId.StartsWith("filter"))
					{
						aic.Add("TbCustom:Run", Strings.GetString("IDS_Run"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_RUN_CUSTOM")), new EventOnAction(EventOnAction_RunReport));
						aic.Add("TbCustom:Edit", Strings.GetString("IDS_Edit"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_EDIT_CUSTOM")), new EventOnAction(EventOnAction_EditCustomReport));
						aic.Add("TbCustom:Delete", Strings.GetString("IDS_Delete"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_DELETE_CUSTOM")), new EventOnAction(EventOnAction_DeleteCustomReport));
						aic.Add("TbCustom:AddToFavoritesList", Strings.GetString("IDS_AddFavList"), false, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_ADD_FAVORITE")), new EventOnAction(EventOnAction_AddFavoriteReport));
						aic.Add("TbCustom:NewScheduledReport", Strings.GetString("IDS_NewScheduledRep"), true, new Bitmap(m_pluginImages.GetImageFile("TOOLBAR_NEW_SCHEDULED")), new EventOnAction(EventOnAction_NewScheduledCustomReport));
					}
					break;
			}
			return aic;
		}

		/// <summary>
		/// Joins the non-null, non-empty entries with " AND " and returns them as a one-element
		/// array. For {"a", null, "", "b"} the loop skips the middle two and yields {"a AND b"}. If
		/// no entry qualifies, or the input is empty, the single element stays null.
		/// </summary>
		private string[] GetCustomParamList(string[] p_list)
		{
			//return new array
			string[] sReturn = new string[1];
			string sParam = null;
			//Loop through parameters
			for (int i = 0; i < p_list.Length; i++)
			{
				if (sParam != null)
				{
					if (p_list[i] != null && p_list[i].Length > 0)
					{
						sParam = sParam + " AND " + p_list[i];
					}
				}
				else
				{
					if (p_list[i] != null && p_list[i].Length > 0)
					{
						sParam = p_list[i];
					}
				}
			}
			sReturn[0] = sParam;
			return sReturn;
		}

		/// <summary>
		/// This is called to request the SQL for a subreport within the main report
		/// </summary>
		/// <param name="p_sSubreport"></param>
		/// <param name="p_saConditions"></param>
		/// <returns></returns>
		public override string GetSQLForSubReport(string p_sSubreport, string[] p_saConditions)
		{
			// Starts from the raw query, whose placeholders GetSqlString leaves untouched when
			// given null conditions. A missing or empty first condition blanks both condition
			// placeholders. If GetSqlString returned null, or the array is empty, the resulting
			// exception is caught and an empty string returned.
			try
			{

				string sqlStr = GetSqlString(p_sSubreport,null);

				if ((p_saConditions != null) && (p_saConditions[0] != null) && (p_saConditions[0].Length > 0))
				{
					string sqlWhereCondition = " WHERE " + p_saConditions[0];
					string sqlAndCondition = " AND" + p_saConditions[0];

					sqlStr =  sqlStr.Replace("[%wherecondition]", sqlWhereCondition);
					sqlStr =  sqlStr.Replace("[%andcondition]",sqlAndCondition);
				}
				else
				{
					sqlStr =  sqlStr.Replace("[%wherecondition]", "");
					sqlStr =  sqlStr.Replace("[%andcondition]","");
				}

				//If there is a sort condition then, replace the placeholder, else leave the original place holder text in place
				if ((p_saConditions != null) && (p_saConditions.Length == 2)  && (p_saConditions[1] != null))
				{
					// The sort placeholder is filled only when exactly two conditions are passed.
					sqlStr =  sqlStr.Replace ("[%sortcondition]",p_saConditions[1]);
				}

				return sqlStr;
			}
			catch (Exception err)
			{
				GFILog.LogEntry(GFILogType.Error,err.Message);
				return "";
			}
		}

		/// <summary>
		/// This is the most complicated method, and is called before LoadReport is called.
		/// It is in effect a pre-processor on the sql, removing things like "TODAY" which the job
		/// server cannot do, but C# can do.
		/// Date param = Param 0,
		/// Sorting param = Param 1
		/// </summary>
		/// <param name="sRunCondition"></param>
		/// <returns></returns>
		public override string[] GetInstantParamList(string sRunCondition, string sConnectionString, string sDatabaseType, UserControl AppCtrl)
		{
			// The result holds three entries: [0] the date condition, [1] the sort condition and
			// [2] the working-hours condition. A null result means either an exception or a
			// custom-date wizard that did not end with OK.
			try
			{
				string[] lTimeParam = new string[3];
				string[] ReportParamList = new string[3];

				// Reads the data file and positions on the selected tool before the filter is
				// resolved.
				crmiFramework_config = new Framework();
				crmiFramework_config.SetXMLFileName(m_sDataFile);
				FilterFramework ff = crmiFramework_config.LNSSData;
				ff.MoveToTool(m_strItemId);

				filterSpecial = null;

				// This strips "fav" from the field itself, not from a copy, so later code in this
				// class sees the unprefixed id; for example "favfilter7" becomes "filter7".
				if(m_strItemId.StartsWith("fav"))
				{
					m_strItemId = m_strItemId.Remove(0, 3);
				}

				// Default reports use the tool's default filter and custom reports their own
				// filter by id; any other id leaves filterSpecial null.
				if(m_strItemId.StartsWith("repPlugIn"))
				{
					filterSpecial = ff.GetDefaultFilter();
				}
				else if(m_strItemId.StartsWith("filter"))
				{
					filterSpecial = ff.FindFilter(m_strItemId);
				}

				if(sRunCondition != "CustomDate")
				{
					// Every fixed range builds its date, sort and working-hours conditions
					// straight from the filter, without further input.
					lTimeParam[0] = ReportParamsClass.GetTabPeriodDataParam(sRunCondition, filterSpecial);

					ReportParamList[0] = GetCustomParamList(lTimeParam)[0];
					ReportParamList[1] = ReportParamsClass.GetSortConditionParam(filterSpecial);
					ReportParamList[2] = ReportParamsClass.GetTabPeriodWorkingHoursDataParam(sRunCondition, filterSpecial); 
				}
				else
				{
					if(sRunCondition == "CustomDate")
					{
						// For a custom range the user must pick dates first. The flag and ctrl are
						// set before the thread starts because WorkerSpecialThread reads ctrl and
						// openSpecialWizard clears the flag.
						SpecialWizardOpened=true;
						WizardType="CustomDate";
						ctrl=AppCtrl;

						Thread workerThread = new Thread(new ThreadStart(WorkerSpecialThread));
						workerThread.IsBackground = false;
						workerThread.Start(); 

						// The wizard is shown through ctrl.Invoke, which needs the thread owning
						// AppCtrl to keep processing messages. DoEvents pumps them while this
						// method waits, and the one-millisecond sleep keeps the loop from spinning
						// at full speed.
						while(SpecialWizardOpened==true)
						{
							Application.DoEvents();
							Thread.Sleep(1);
						}
					}

					if(sRunCondition == "CustomDate")
					{
						// dlgRes was set by openSpecialWizard; any result other than OK cancels
						// the run with null.
						if(dlgRes != DialogResult.OK)
							return null;
					}

					// Unlike the fixed ranges, a missing filter is logged here and the date entry
					// stays null.
					if(filterSpecial != null)
					{
						lTimeParam[0] = ReportParamsClass.GetTabPeriodDataParam(sRunCondition, filterSpecial);
					}
					else
					{
						GFILog.LogEntry(GFILogType.Error, "Cannot find the filter with id: "+m_strItemId);
					}

					ReportParamList[0] = GetCustomParamList(lTimeParam)[0];
					ReportParamList[1] = ReportParamsClass.GetSortConditionParam(filterSpecial);
					ReportParamList[2] = ReportParamsClass.GetTabPeriodWorkingHoursDataParam(sRunCondition, filterSpecial); 
				}

				return ReportParamList;
			}
			catch(Exception ex)
			{															
				GFILog.LogEntry(GFILogType.Error,ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Runs on its own thread only to build wizData, then hands control to openSpecialWizard
		/// through ctrl.Invoke, which blocks until the wizard closes. Its only caller sets
		/// WizardType to "CustomDate" first, so the runReport kind is not reached from there.
		/// </summary>
		private void WorkerSpecialThread()
		{
			Strings.SetModule("Wizards");

			if(WizardType=="CustomDate")
				wizData = new WizardData(Reporter.CustomReports.WizardType.CustomDateSpecify);
			else
				wizData = new WizardData(Reporter.CustomReports.WizardType.runReport);

			wizData.UseFilter = filterSpecial;
			wizData.ReportId = m_strItemId;
			wizData.DataFileName = m_sDataFile;

			ctrl.Invoke(OnDelegateSpecialWizard);
		}

		public override string GetPropertyPageTitle(bool bAddFilter)
		{
			if (bAddFilter == false)
				return "ESEC Report Properties";
			return "Add ESEC Report Filter";
		}

		public override IEntityPlugin GetReportParams()
		{
			// A new parameters object is made on each call, sharing this plugin's config and
			// string table.
			return new ReportParamsClass(m_plugin, Strings);
		}

		/// <summary>
		/// Loads the query file on every call and fetches the query for this id and the current
		/// database type. With null conditions the text keeps its placeholders. Otherwise [0] fills
		/// the where and and placeholders, or blanks them when empty, and [1] fills the sort
		/// placeholder when there are at least two entries. For {"x=1", "ORDER BY y", ""} the query
		/// gets " WHERE x=1", the sort text and an empty second where. An empty array throws, and
		/// the catch returns null.
		/// </summary>
		public override string GetSqlString(string p_sQueryId, string[]p_strConditions)
		{
			try
			{
				Framework crmiFramework = new Framework();
				crmiFramework.SetXMLFileName(m_plugin.PluginQueriesFile);
				FilterFramework ff = crmiFramework.SqlQueries;
				string sReturn = ff.GetSqlQuery(p_sQueryId, m_sDatabaseType);

				//test condition to see if the request is for the inital sql string(doesn't include condtions)
				if(p_strConditions == null)
				{
					return sReturn;
				}

				string sqlWhereCondition="";
				string sqlAndCondition="";

				//For the first condition (always exists)
				if((p_strConditions[0] != null) && (p_strConditions[0].Length > 0))
				{
					sqlWhereCondition = " WHERE " + p_strConditions[0];
					sqlAndCondition = " AND " + p_strConditions[0];
				}

				// Both replacements run even for an empty first condition, so neither placeholder
				// is left in the SQL.
				sReturn=  sReturn.Replace("[%wherecondition]", sqlWhereCondition);
				sReturn=  sReturn.Replace("[%andcondition]",sqlAndCondition);

				//If there is a sort condition then, replace the placeholder, else leave the original place holder text in place
				if((p_strConditions.Length >= 2)  && (p_strConditions[1] != null))
				{
					sReturn =  sReturn.Replace ("[%sortcondition]",p_strConditions[1]);
				}

				//if there is a 3rd condition then, replace the placeholder, else leave the original place holder text in place
				if((p_strConditions.Length == 3)  && (p_strConditions[2] != null))
				{
					// "[%wherecondition2]" is filled only when the array has exactly three
					// entries. This is the working-hours parameter built in GetInstantParamList;
					// when it is empty the placeholder is blanked, as for the first condition.
					sReturn =  sReturn.Replace ("[%wherecondition2]", p_strConditions[2].Length > 0 ? " WHERE " + p_strConditions[2] : "");
				}

				return sReturn;
			}
			catch (Exception err)
			{
				GFILog.LogEntry(GFILogType.Error,err.Message);
				return null;
			}
		}

		/// <summary>
		/// Loads the data, filter-query and config files into the shared fields and fills wizData
		/// from the selected default report's tool and default filter. It then shows the custom
		/// report wizard modally. On OK the wizard has stored the new filter's id in
		/// wizData.FilterId, and a child node named after that filter is added under this report.
		/// </summary>
		private void EventOnAction_NewCustomReport(object sender)
		{
			try 
			{
				Strings.SetModule("Wizards");

				crmiFramework_filter = new Framework();
				crmiFramework_filter.SetXMLFileName(m_sDataFile);
				filterFramework = crmiFramework_filter.LNSSData;
				filterFramework.MoveToTool(m_strItemId);

				crmiFramework_query = new Framework();
				crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
				filterQuery = crmiFramework_query.LNSSFilterQuery;

				crmiFramework_config = new Framework();
				crmiFramework_config.SetXMLFileName(m_sConfigFile);
				curTool = crmiFramework_config.MainTool.FindTool(m_strItemId);

				wizData = new WizardData(Reporter.CustomReports.WizardType.NewReport);
				wizData.FilterFramework = filterFramework;
				wizData.FilterQuery = filterQuery;
				wizData.ReportId = m_strItemId;
				// From here on, string lookups use the module named after the report id, and so
				// does the wizard that receives Strings.
				Strings.SetModule("IDS_"+wizData.ReportId);
				wizData.ReportName = curTool.GetProperty("name");
				wizData.ReportDescription = curTool.GetProperty("description");
				// The same path serves as the wizard icon and as both node icons added on success.
				string sIconPath = System.IO.Path.Combine(m_plugin.ImagesFolder, curTool.GetProperty("imageIndex"));
				wizData.ReportIcon = new Bitmap(sIconPath);
				wizData.ReportIconIndex = curTool.GetProperty("imageIndex");
				wizData.DataFileName = m_sDataFile;
				wizData.ReportParentId = curTool.GetProperty("parentId");
				wizData.QueryId = curTool.GetProperty("queryId");
				wizData.ReportFile = curTool.GetProperty("reportFile");
				wizData.ReportFileSQL = curTool.GetProperty("reportFileSQL");

				Filter f = filterFramework.GetDefaultFilter();
				f.SelectTab("tabGeneral");
				wizData.ReportTitle = f.GetProperty("reportTitle", true);

				CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);
				dlgRes = cw.ShowDialog();

				if (dlgRes == DialogResult.OK)
				{
					f = filterFramework.FindFilter(wizData.FilterId);
					_Framework.AddSubnodes(this, m_strItemId, m_sMainPluginId, f.GetProperty("name", false), wizData.FilterId, sIconPath, sIconPath, false, false);
				}
				else
				{
					// An empty error text marks a plain cancel; otherwise the wizard's error is
					// logged.
					if (cw.GetError() == "")
						GFILog.LogEntry(GFILogType.Trace, "Wizard has been canceled by the user.");
					else
						GFILog.LogEntry(GFILogType.Error, cw.GetError());
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		} 

		/// <summary>
		/// Here m_strItemId names a filter, so the tool is found through the filter's parent id,
		/// while the query id comes from the filter itself. On OK the filter is read again and the
		/// node is renamed to its current name.
		/// </summary>
		private void EventOnAction_EditCustomReport(object sender)
		{
			try
			{
				Strings.SetModule("Wizards");

				crmiFramework_filter = new Framework();
				crmiFramework_filter.SetXMLFileName(m_sDataFile);
				filterFramework = crmiFramework_filter.LNSSData;
				filterFramework.MoveToTool(m_strItemId);
				Filter f = filterFramework.FindFilter(m_strItemId);

				crmiFramework_query = new Framework();
				crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
				filterQuery = crmiFramework_query.LNSSFilterQuery;

				crmiFramework_config = new Framework();
				crmiFramework_config.SetXMLFileName(m_sConfigFile);
				curTool = crmiFramework_config.MainTool.FindTool(filterFramework.GetParentID());

				wizData = new WizardData(Reporter.CustomReports.WizardType.EditReport, m_strItemId);
				wizData.FilterFramework = filterFramework;
				wizData.FilterQuery = filterQuery;
				wizData.ReportId = curTool.GetProperty("id");
				Strings.SetModule("IDS_"+wizData.ReportId);
				wizData.ReportName = curTool.GetProperty("name");
				wizData.ReportDescription = curTool.GetProperty("description");
				wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, curTool.GetProperty("imageIndex")));
				wizData.DataFileName = m_sDataFile;
				wizData.ReportParentId = curTool.GetProperty("parentId");
				wizData.ReportFile = curTool.GetProperty("reportFile");
				wizData.ReportFileSQL = curTool.GetProperty("reportFileSQL");
				wizData.QueryId =  f.GetProperty("queryId", false);

				Filter f2 = filterFramework.GetDefaultFilter();
				f2.SelectTab("tabGeneral");
				wizData.ReportTitle = f2.GetProperty("reportTitle", true);

				CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);

				if (cw.ShowDialog() == DialogResult.OK)
				{
					f = filterFramework.FindFilter(m_strItemId);
					RenameNodeOnly(f.GetProperty("name", false));
				}
				else
				{
					if (cw.GetError() == "")
						GFILog.LogEntry(GFILogType.Trace, "Wizard has been canceled by the user.");
					else
						GFILog.LogEntry(GFILogType.Error, cw.GetError());
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		} 

		/// <summary>
		/// After the licence check and a Yes confirmation, DeleteReportThread runs in the
		/// background while the progress dialog is shown modally. That thread closes the dialog,
		/// which lets ShowDialog return.
		/// </summary>
		public void EventOnAction_DeleteCustomReport(object sender)
		{
			try
			{
				if (!GetValidLicenseKey())
					return;

				Strings.SetModule("MessageBoxes");

				string sMessage = Strings.GetString("IDS_DeleteCustomRep");

				string sTitle = Strings.GetString("IDS_Confirm");

				DialogResult res = MessageBox.Show(null, sMessage, sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res == DialogResult.Yes)
				{
					// The dialog must exist before the thread starts, because the thread uses it
					// as its progress callback.
					m_LoadReportDialog = new LoadReportDialog(true);

					try
					{

						havingMutex=false;
						mut = new MutexClass();

						// The control is created on the UI thread, so that it has a window handle.
						// The worker thread can then use ctrl.Invoke to get back onto this thread.
						ctrl = GetInvokeControl();
						Thread workerThread = new Thread(new ThreadStart(DeleteReportThread));
						workerThread.IsBackground = false;
						workerThread.Start();

						m_LoadReportDialog.ShowDialog();

						return;
					}
					catch(Exception err)
					{															
						GFILog.LogEntry(GFILogType.Error,err.Message);
					}
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		}

		/// <summary>
		/// Runs the selected item's report with the range chosen by the action's name. The finally
		/// block resets m_bLoading and sends UpdateToolbar and RefreshNodeAfter on every exit,
		/// including the early returns for a null sender, an invalid licence or a stopped
		/// scheduling service.
		/// </summary>
		public void EventOnAction_RunReport(object sender)
		{
			try
			{
				try
				{
					if (sender == null)
						return;

					if (!GetValidLicenseKey())
						return;

                    if (!IsSchedulingServiceRunning())
                        return;

					m_bLoading = true;

					string sItemId;
					// A local copy without the "fav" prefix is used, and the field itself is left
					// as it is.
					if(m_strItemId.StartsWith("fav"))
					{
						sItemId = m_strItemId.Remove(0, 3);
					}
					else
					{
						sItemId = m_strItemId;
					}

					_Framework.SendRequest(null, "MainApp", "RefreshNodeBefore", false);

					// Each date range is sent as a fixed condition string, and "CustomDate" is the
					// value GetInstantParamList tests for. Any other action name, such as
					// "Custom:Run", runs with "Custom".
					ActionItem ai = (ActionItem)sender;
					switch(ai.Name)
					{
						case "Default:RunForToday":
						case "TbDefault:RunForToday":
							LoadReport(sItemId, "ESEC3_Today");
							break;
						case "Default:RunForYesterday":
						case "TbDefault:RunForYesterday":
							LoadReport(sItemId, "ESEC3_Yesterday");
							break;
						case "Default:RunForLast7Days":
						case "TbDefault:RunForLast7Days":
							LoadReport(sItemId, "ESEC3_Last7Days");
							break;
						case "Default:RunForLast30Days":
						case "TbDefault:RunForLast30Days":
							LoadReport(sItemId, "ESEC3_Last30Days");
							break;
						case "Default:RunForCustomDateRange":
						case "TbDefault:RunForCustomDateRange":
							LoadReport(sItemId, "CustomDate");
							break;
						default:
							LoadReport(sItemId, "Custom");
							break;
					}
				}
				catch(Exception err)
				{															
					GFILog.LogEntry(GFILogType.Error,err.Message);
				}
			}
			finally
			{
				m_bLoading = false;
				_Framework.SendRequest(this, "MainApp", "UpdateToolbar", false);
				_Framework.SendRequest(null, "MainApp", "RefreshNodeAfter", false);
			}
		}

		public void EventOnAction_NewScheduledDefaultReport(object sender)
		{
			// WizardType, the dialog, a fresh mutex wrapper and ctrl are all set before the thread
			// starts because WorkerThread reads each of them. ShowDialog blocks until WorkerThread
			// closes the dialog after its mutex wait.
			WizardType = "NewScheduledDefaultReport";

			m_LoadReportDialog = new LoadReportDialog(true);
			
			try
			{
				havingMutex=false;

				Strings.SetModule("Wizards");

				mut = new MutexClass();
				ctrl = GetInvokeControl();
				Thread workerThread = new Thread(new ThreadStart(WorkerThread));
				workerThread.IsBackground = false;
				workerThread.Start();

				m_LoadReportDialog.ShowDialog();
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		}

		/// <summary>
		/// Raised through ctrl.Invoke from WorkerThread, so it runs on ctrl's thread while the
		/// worker waits. passControl lets the wizard call PassDataToWizard to rebuild its data. On
		/// OK the scheduled report page is asked to add the new schedule. Abort and Ignore are left
		/// alone here because WorkerThread shows their message after Invoke returns.
		/// </summary>
		private void openNewScheduledDefaultReportWizard()
		{
			try
			{
				//open new instance of the wizard
				CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);
				cw.passControl = new CustomReportsWizard.PassControl(PassDataToWizard);
				cw.StartPosition = FormStartPosition.CenterScreen;
				dlgRes = cw.ShowDialog();

				if (dlgRes == DialogResult.OK)
				{
					_Framework.SendRequest(this, "ScheduledReport", "AddNewScheduledReport", false);
				}
				else if(dlgRes==DialogResult.Abort)
				{			
				}
				else if(dlgRes==DialogResult.Ignore)
				{
					
				}
				else
				{
					if (cw.GetError() == "")
						GFILog.LogEntry(GFILogType.Trace, "Wizard has been canceled.");
					else
						GFILog.LogEntry(GFILogType.Error, cw.GetError());
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.ToString());
			}
		}

		/// <summary>
		/// Also reached through ctrl.Invoke, so the message boxes appear on ctrl's thread. It shows
		/// a message only when dlgRes is Abort or Ignore; any other value shows nothing.
		/// </summary>
		private void MsgThread()
		{
			Strings.SetModule("Wizards");

			if(dlgRes==DialogResult.Abort)
			{
				MessageBox.Show(Strings.GetString("IDS_MSGTHREAD_DIALOGRES_ABORT"),
					Strings.GetString("IDS_WIZARD_CLOSED"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
			if(dlgRes==DialogResult.Ignore)
			{
				MessageBox.Show(Strings.GetString("IDS_MSGTHREAD_DIALOGRES_IGNORE"),
					Strings.GetString("IDS_WIZARD_CLOSED"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);

			}
		}

		/// <summary>
		/// Rebuilds wizData for the wizard's current type and returns it, replacing the field. The
		/// new-schedule cases reload the data, query and config files, and the edit case finds the
		/// schedule by tempScheduleID. Null is returned when that schedule or its parent report's
		/// icon cannot be found. Types with no case return wizData unchanged; after an exception,
		/// wizData is returned as far as it was filled.
		/// </summary>
		private WizardData PassDataToWizard(object sender)
		{
			try
			{
				switch(wizData.Type)
				{
					case Reporter.CustomReports.WizardType.NewScheduleGeneralReport:

						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(m_strItemId);

						crmiFramework_query = new Framework();
						crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
						filterQuery = crmiFramework_query.LNSSFilterQuery;

						crmiFramework_config = new Framework();
						crmiFramework_config.SetXMLFileName(m_sConfigFile);
						curTool = crmiFramework_config.MainTool.FindTool(m_strItemId);

						//Create a wizard object of type NewReport to pass to the scheduled report window
						wizData = new WizardData(Reporter.CustomReports.WizardType.NewScheduleGeneralReport);
						wizData.FilterFramework = filterFramework;
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.DataFileName = m_sDataFile;
						wizData.FilterQuery = filterQuery;
						wizData.ReportId = m_strItemId;
						Strings.SetModule("IDS_"+wizData.ReportId);

						// Unlike WorkerThread, this case takes the name and description from the
						// report's string module rather than from the tool.
						wizData.ReportName = Strings.GetString("IDS_reportTitle");
						wizData.ReportDescription = Strings.GetString("IDS_description");
						string sImagePath = curTool.GetProperty("imageIndex");
						wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sImagePath));
						wizData.ReportIconIndex = sImagePath;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;
						wizData.ReportParentId = curTool.GetProperty("parentId");

						wizData.ScheduleId = "";	// this is just for not getting NullPointerException when getting into scheduled report wizard second time

						Filter f = filterFramework.GetDefaultFilter();
						f.SelectTab("tabGeneral");
						wizData.ReportTitle = f.GetProperty("reportTitle", true);
						break;

					case Reporter.CustomReports.WizardType.NewScheduleCustomReport:
						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(m_strItemId);

						crmiFramework_query = new Framework();
						crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
						filterQuery = crmiFramework_query.LNSSFilterQuery;

						crmiFramework_config = new Framework();
						crmiFramework_config.SetXMLFileName(m_sConfigFile);
						// m_strItemId names a custom filter here, so the tool is the filter's
						// parent.
						curTool = crmiFramework_config.MainTool.FindTool(filterFramework.GetParentID());

						//Create a wizard object of type ScheduleReport to pass to the scheduled report window
						wizData = new WizardData(Reporter.CustomReports.WizardType.NewScheduleCustomReport);
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.DataFileName = m_sDataFile;
						wizData.ReportId = m_strItemId;
						string sNrIconPath = curTool.GetProperty("imageIndex");
						wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sNrIconPath));
						wizData.ReportIconIndex = sNrIconPath;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;
						wizData.FilterQuery = filterQuery;
						wizData.ReportParentId = curTool.GetProperty("parentId");

						//Test that original report id exists in filter framework, to allow deletion of default report after custom report created
						//This test is to guard agains that possibility. Reports in plugin should exist because it was
						//saved in formatreportxml in mainframework:saveconfig at initialization of mainframework in the mainapp.

						Filter ff = filterFramework.FindFilter(m_strItemId);
						// When ff is null the error is logged, but the next GetProperty call then
						// throws; the catch below logs that and the partly filled wizData is
						// returned.
						if (ff == null)
						{
							GFILog.LogEntry(GFILogType.Error, "Unable to find parent custom report in xml file.");
						}

						wizData.QueryId =  ff.GetProperty("queryId", false);
						wizData.ReportFile = ff.GetProperty("reportFile", false);
						wizData.ReportFileSQL = ff.GetProperty("reportFileSQL", false);

						ff.SelectTab("tabGeneral");
						wizData.ReportTitle = ff.GetProperty("reportTitle", true);
						break;

					case Reporter.CustomReports.WizardType.EditScheduleReport:
						//Create a wizard object of type EditScheduledReport2 to pass to the scheduled report window
						crmiFramework_query = new Framework();
						crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
						filterQuery = crmiFramework_query.LNSSFilterQuery;

						wizData = new WizardData(Reporter.CustomReports.WizardType.EditScheduleReport);
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.FilterQuery = filterQuery;
						wizData.ScheduleId = tempScheduleID;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;

						// Returns null if the schedule id is not in the schedules file.
						if(wizData.ScheduleSettings.MoveToReport(wizData.ScheduleId) == false)
							return null;
						string sid = wizData.ScheduleSettings.GetProperty("parentID");
						wizData.ReportId = sid;
						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(sid);
						wizData.FilterFramework = filterFramework;

						string sIconPath = "";
						// A parent id starting with "repPlugIn" is a default report, whose icon is
						// on its config tool; any other id is a custom filter, whose icon is on
						// the filter. An empty icon path means neither was found.
						if(sid.StartsWith("repPlugIn"))
						{
							crmiFramework_config = new Framework();
							crmiFramework_config.SetXMLFileName(m_sConfigFile);
							curTool = crmiFramework_config.MainTool.FindTool(sid);
							sIconPath = curTool.GetProperty("imageIndex");
						}
						else
						{
							crmiFramework_filter = new Framework();
							crmiFramework_filter.SetXMLFileName(m_sDataFile);
							filterFramework = crmiFramework_filter.LNSSData;
							filterFramework.MoveToTool(sid);
							Filter parentFilter = filterFramework.FindFilter(sid);
							if(parentFilter != null)
							{
								sIconPath = parentFilter.GetProperty("imageIndex", false);
							}
						}

						if(sIconPath != "")
						{
							wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sIconPath));
							wizData.ReportIconIndex = sIconPath;
						}
						else
						{
							GFILog.LogEntry(GFILogType.Trace, "Unable to focus to parent report!");
							return null;
						}

						wizData.ScheduleSettings.SetScheduledWorkingNode("tabGeneral");
						wizData.ReportTitle = wizData.ScheduleSettings.GetProperty("reportTitle");
						break;
				}

			}
			catch (Exception err)
			{
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
			return wizData;
		}

		public void EventOnAction_NewScheduledCustomReport(object sender)
		{
			// Same pattern as EventOnAction_NewScheduledDefaultReport; only WizardType differs,
			// which sends WorkerThread to its custom-report branch.
			WizardType = "NewScheduledCustomReport";

			m_LoadReportDialog = new LoadReportDialog(true);
			
			try
			{
				havingMutex=false;

				Strings.SetModule("Wizards");

				mut = new MutexClass();

				ctrl = GetInvokeControl();
				Thread workerThread = new Thread(new ThreadStart(WorkerThread));
				workerThread.IsBackground = false;
				workerThread.Start();

				m_LoadReportDialog.ShowDialog();

			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		}

		/// <summary>
		/// Works the same as openNewScheduledDefaultReportWizard but is wired to the custom-report
		/// event raised by WorkerThread.
		/// </summary>
		private void openNewScheduledCustomReportWizard()
		{
			try
			{
				//open new instance of the wizard
				CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);
				cw.passControl = new CustomReportsWizard.PassControl(PassDataToWizard);
				cw.StartPosition = FormStartPosition.CenterScreen;
				dlgRes = cw.ShowDialog();

				if (dlgRes == DialogResult.OK)
				{
					_Framework.SendRequest(this, "ScheduledReport", "AddNewScheduledReport", false);
				}
				else if(dlgRes==DialogResult.Abort)
				{			
				}
				else if(dlgRes==DialogResult.Ignore)
				{
					
				}
				else
				{
					if (cw.GetError() == "")
						GFILog.LogEntry(GFILogType.Trace, "Wizard has been canceled.");
					else
						GFILog.LogEntry(GFILogType.Error, cw.GetError());
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.ToString());
			}
		}

		/// <summary>
		/// Marks the item as a favourite and asks the main application to add a node whose id is
		/// "fav" plus the item id. So "repX" becomes "favrepX" and "filterY" becomes "favfilterY",
		/// the prefixes FavoriteReportsMenu recognises. Default reports keep the flag on their
		/// config tool, and custom filters keep it in the data file.
		/// </summary>
		public void EventOnAction_AddFavoriteReport(object sender)
		{
			try
			{
				Strings.SetModule("MessageBoxes");

				if(m_strItemId.StartsWith("rep"))
				{
					Framework crmiFramework = new Framework();
					crmiFramework.SetXMLFileName(m_sConfigFile);
					FxTool curTool = crmiFramework.MainTool.FindTool(m_strItemId);
					// A flag of "1" means the item is already a favourite, so nothing is added.
					if(curTool.GetProperty("favorite") == "1")
					{
						MessageBox.Show(Strings.GetString("IDS_AlreadyFavorite"), Strings.GetString("IDS_FavRepExists"), MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					else
					{
						if(MessageBox.Show(Strings.GetString("IDS_AddFavoriteRep"), Strings.GetString("IDS_Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							string sIconPath = m_plugin.ImagesFolder + "\\" + curTool.GetProperty("imageIndex");

							_Framework.SendRequest(this, "MainApp", "AddFavoriteReport", false, this, curTool.GetProperty("name"), "fav"+m_strItemId, sIconPath, sIconPath, m_sMainPluginId);

							curTool.SetProperty("favorite", "1");
							curTool.SaveConfig(m_sConfigFile);
						}
					}
				}
				else
				{
					Framework crmiFramework = new Framework();
					crmiFramework.SetXMLFileName(m_sDataFile);
					FilterFramework ff = crmiFramework.LNSSData;
					ff.MoveToTool(m_strItemId);
					Filter cFilter = ff.FindFilter(m_strItemId);
					if(cFilter.GetProperty("favorite", false) == "1")
					{
						MessageBox.Show(Strings.GetString("IDS_AlreadyFavorite"), Strings.GetString("IDS_FavRepExists"), MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					else
					{
						if(MessageBox.Show(Strings.GetString("IDS_AddFavoriteRep"), Strings.GetString("IDS_Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							Framework crmiFramework1 = new Framework();
							crmiFramework1.SetXMLFileName(m_sConfigFile);
							// A custom filter's favourite node uses the image of its parent tool.
							FxTool curTool = crmiFramework1.MainTool.FindTool(ff.GetParentID());
							string sIconPath = m_plugin.ImagesFolder + "\\" + curTool.GetProperty("imageIndex");

							//Add to the favorite list
							_Framework.SendRequest(this, "MainApp", "AddFavoriteReport", false, this, cFilter.GetProperty("name", false), "fav"+m_strItemId, sIconPath, sIconPath,m_sMainPluginId);

							cFilter.SetProperty("favorite", false, "1");
							cFilter.SaveFilters(m_sDataFile);
						}
					}
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		}

		/// <summary>
		/// After a Yes confirmation, clears the favourite flag where AddFavoriteReport set it, then
		/// asks the main application to remove the favourite node.
		/// </summary>
		public void EventOnAction_RemoveFavoriteReport(object sender)
		{
			try
			{
				Strings.SetModule("MessageBoxes");

				if(MessageBox.Show(Strings.GetString("IDS_RemoveFavoriteRep"), Strings.GetString("IDS_Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The lookup takes the report's own id, without the "fav" prefix; the remove
					// request names the favourite node, prefix included.
					if(m_strItemId.StartsWith("favrep"))
					{
						Framework crmiFramework = new Framework();
						crmiFramework.SetXMLFileName(m_sConfigFile);
						// Remove(0, 3) drops the three-letter prefix, so "favrepX" gives "repX".
						FxTool curTool = crmiFramework.MainTool.FindTool(m_strItemId.Remove(0, 3));
						curTool.SetProperty("favorite", "0");
						curTool.SaveConfig(m_sConfigFile);
					}
					else
					{
						Framework crmiFramework = new Framework();
						crmiFramework.SetXMLFileName(m_sDataFile);
						FilterFramework ff = crmiFramework.LNSSData;
						ff.MoveToTool(m_strItemId.Remove(0, 3));
						Filter cFilter = ff.FindFilter(m_strItemId.Remove(0, 3));
						cFilter.SetProperty("favorite", false, "0");
						cFilter.SaveFilters(m_sDataFile);
					}
					//Remove from the favorite list
					_Framework.SendRequest(this, "MainApp", "RemoveFavoriteReport", false, m_strItemId,  m_sMainPluginId);
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
			}
		}

		/// <summary>
		/// Entry point for editing a schedule: records its id and starts WorkerThread in its edit
		/// branch behind the progress dialog. It returns 1 once that dialog has closed and -1 if
		/// starting failed; the wizard's result is not reflected.
		/// </summary>
		public override int EditScheduledDefaultReportSettings(string sScheduleId)
		{
			tempScheduleID = sScheduleId;
			WizardType = "EditScheduledDefaultReport";

			m_LoadReportDialog = new LoadReportDialog(true);

			try
			{
				havingMutex=false;

				Strings.SetModule("Wizards");

				mut = new MutexClass();

				ctrl = GetInvokeControl();
				Thread workerThread = new Thread(new ThreadStart(WorkerThread));
				workerThread.IsBackground = false;
				workerThread.Start();

				m_LoadReportDialog.ShowDialog();
				return 1;
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,err.Message);
				return -1;
			}

		}

		/// <summary>
		/// The control that the worker threads invoke through. It is created once, on the UI
		/// thread, and serves every action after that.
		/// </summary>
		private UserControl GetInvokeControl()
		{
			if(invokeCtrl == null)
			{
				invokeCtrl = new UserControl();
				// Control.Invoke needs a window handle to find the owning thread, so the handle is
				// created here, on the calling UI thread.
				invokeCtrl.CreateControl();
			}
			return invokeCtrl;
		}

		/// <summary>
		/// Runs in two phases. First it waits for the named mutex, showing progress on
		/// m_LoadReportDialog and closing it whatever happens. Then it fills wizData for
		/// WizardType, releases the mutex and raises the matching event through ctrl.Invoke, which
		/// blocks until the wizard closes. If that wizard ended with Abort or Ignore, the
		/// forced-close message follows.
		/// </summary>
		private void WorkerThread()
		{
			IProgressCallback progressCallback = m_LoadReportDialog;
			progressCallback.SetText(Strings.GetString("IDS_SYNCH"));

			try
			{
				try
				{
					GFILog.LogEntry(GFILogType.Trace, "Attempting to create mutex.");

					// Any result other than 1 ends the thread; the finally below still closes the
					// dialog, so ShowDialog returns. DeleteReportThread uses the same mutex name,
					// so the two kinds of work take turns.
					if( mut.createMutex(false, "Global\\My.Mutex.Test") != 1)
					{
						GFILog.LogEntry(GFILogType.Trace, "Error or locked mutex");
						return;
					}

					//wait for the mutex to be given
					for(int a=0; a<20; a++)
					{
						progressCallback.Increment(5);

						if( mut.waitMutex(500, false) == true)
						{
							havingMutex= true;
							progressCallback.StepTo(100);
							Thread.Sleep(50);
							break;
						}
					}

					// Without the mutex no wizard is prepared. The message is shown on ctrl's
					// thread, and the thread returns after the finally closes the dialog.
					if(havingMutex==false)
					{
						GFILog.LogEntry(GFILogType.Trace, "Aborting synchronization process ...");

						progressCallback.End();

						ctrl.Invoke(OnDelegateWizardForcedToClose);

						return;
					}

					GFILog.LogEntry(GFILogType.Trace, "Having mutex.");

					progressCallback.StepTo(100);
					progressCallback.End();
				}
				catch(Exception err)
				{
					GFILog.LogEntry(GFILogType.Error, err.ToString());
				}
			}
			finally
			{
				//end our progress dialog whatever happens here
				if(progressCallback != null)
					progressCallback.End();

				// Closes the dialog whether or not the mutex was taken, so ShowDialog returns for
				// the action that opened it.
				m_LoadReportDialog.Close();
			}

			try
			{
				switch(WizardType)
				{
					// If the schedule is not found, sId stays empty, no icon is found and the
					// return below ends the thread. The finally still releases the mutex, but the
					// forced-close check at the end is skipped.
					case "EditScheduledDefaultReport":
						GFILog.LogEntry(GFILogType.Trace, "Preparing data for Wizard...");

						Framework crmiFramework = new Framework();
						crmiFramework.SetXMLFileName(m_plugin.FilterQueriesFile);
						filterQuery = crmiFramework.LNSSFilterQuery;

						wizData = new WizardData(Reporter.CustomReports.WizardType.EditScheduleReport);
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.FilterQuery = filterQuery;
						wizData.ScheduleId = tempScheduleID;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;

						string sId = "";

						if(wizData.ScheduleSettings.MoveToReport(wizData.ScheduleId) == true)
						{
							sId = wizData.ScheduleSettings.GetProperty("parentID");
							wizData.ScheduleSettings.SetScheduledWorkingNode("tabGeneral");
							wizData.ReportTitle = wizData.ScheduleSettings.GetProperty("reportTitle");
						}
						else
						{
							GFILog.LogEntry(GFILogType.Error, "Unable to find the scheduled report.");
						}

						wizData.ReportId = sId;
						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(sId);
						wizData.FilterFramework = filterFramework;

						string sIconPath = "";
						if(sId.StartsWith("repPlugIn"))
						{
							crmiFramework_config = new Framework();
							crmiFramework_config.SetXMLFileName(m_sConfigFile);
							curTool = crmiFramework_config.MainTool.FindTool(sId);
							sIconPath = curTool.GetProperty("imageIndex");
						}
						else
						{
							crmiFramework_filter = new Framework();
							crmiFramework_filter.SetXMLFileName(m_sDataFile);
							filterFramework = crmiFramework_filter.LNSSData;
							filterFramework.MoveToTool(sId);
							Filter parentFilter = filterFramework.FindFilter(sId);
							if(parentFilter != null)
							{
								sIconPath = parentFilter.GetProperty("imageIndex", false);
							}
						}

						if(sIconPath != "")
						{
							wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sIconPath));
							wizData.ReportIconIndex = sIconPath;
						}
						else
						{
							GFILog.LogEntry(GFILogType.Trace, "Unable to focus to parent report!");
							return;
						}

						//Showing the dialog
						if(havingMutex==true)
						{
							mut.releaseMutex();
							havingMutex=false;
							GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
						}

						// After Invoke returns, dlgRes holds the edit wizard's result.
						ctrl.Invoke(OnDelegateEditScheduledDefaultReports);
						break;

					// Builds the new-schedule data from the selected default report's config tool
					// and default filter.
					case "NewScheduledDefaultReport":
						GFILog.LogEntry(GFILogType.Trace, "Preparing data for Wizard...");
						
						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(m_strItemId);

						crmiFramework_query = new Framework();
						crmiFramework_query.SetXMLFileName(m_plugin.FilterQueriesFile);
						filterQuery = crmiFramework_query.LNSSFilterQuery;

						crmiFramework_config = new Framework();
						crmiFramework_config.SetXMLFileName(m_sConfigFile);
						curTool = crmiFramework_config.MainTool.FindTool(m_strItemId);

						//Create a wizard object of type NewReport to pass to the scheduled report window
						wizData = new WizardData(Reporter.CustomReports.WizardType.NewScheduleGeneralReport);
						wizData.FilterFramework = filterFramework;
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.DataFileName = m_sDataFile;
						wizData.FilterQuery = filterQuery;
						wizData.ReportId = m_strItemId;
						Strings.SetModule("IDS_"+wizData.ReportId);
						wizData.ReportName = curTool.GetProperty("name");
						wizData.ReportDescription = curTool.GetProperty("description");
						string sImagePath = curTool.GetProperty("imageIndex");
						wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sImagePath));
						wizData.ReportIconIndex = sImagePath;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;
						wizData.ReportParentId = curTool.GetProperty("parentId");
						wizData.ReportFile = curTool.GetProperty("reportFile");
						wizData.ReportFileSQL = curTool.GetProperty("reportFileSQL");
						wizData.ScheduleId = "";	// this is just for not getting NullPointerException when getting into scheduled report wizard second time
						wizData.QueryId = curTool.GetProperty("queryId");

						Filter f = filterFramework.GetDefaultFilter();
						f.SelectTab("tabGeneral");
						wizData.ReportTitle = f.GetProperty("reportTitle", true);

						//Showing the dialog
						if(havingMutex==true)
						{
							mut.releaseMutex();
							havingMutex=false;
							GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
						}

						ctrl.Invoke(OnDelegateNewScheduledDefaultReports);

						break;

					// m_strItemId names a custom filter here: the icon and description come from
					// its parent tool, and the title from the default filter.
					case "NewScheduledCustomReport":
						GFILog.LogEntry(GFILogType.Trace, "Preparing data for Wizard...");

						crmiFramework_filter = new Framework();
						crmiFramework_filter.SetXMLFileName(m_sDataFile);
						filterFramework = crmiFramework_filter.LNSSData;
						filterFramework.MoveToTool(m_strItemId);

						crmiFramework_config = new Framework();
						crmiFramework_config.SetXMLFileName(m_sConfigFile);
						curTool = crmiFramework_config.MainTool.FindTool(filterFramework.GetParentID());

						//Create a wizard object of type ScheduleReport to pass to the scheduled report window
						wizData = new WizardData(Reporter.CustomReports.WizardType.NewScheduleCustomReport);
						wizData.ScheduleFileName = Config.ScheduledReportsFile;
						wizData.DataFileName = m_sDataFile;
						wizData.ReportId = m_strItemId;
						string sIconPath2= curTool.GetProperty("imageIndex");
						wizData.ReportIcon = new Bitmap(System.IO.Path.Combine(m_plugin.ImagesFolder, sIconPath2));
						wizData.ReportIconIndex = sIconPath2;
						wizData.ApplicationId = m_sMainPluginId;
						wizData.ApplicationName = m_plugin.ProductName;
						wizData.ReportParentId = curTool.GetProperty("parentId");

						//Test that original report id exists in filter framework, to allow deletion of default report after custom report created
						//This test is to guard agains that possibility. Reports in plugin should exist because it was
						//saved in formatreportxml in mainframework:saveconfig at initialization of mainframework in the mainapp.

						Filter ff = filterFramework.FindFilter(m_strItemId);
						// A missing filter is only logged; ff is not read again in this branch.
						if (ff == null)
						{
							GFILog.LogEntry(GFILogType.Error, "Unable to find parent custom report in xml file.");
						}

						Strings.SetModule("IDS_"+wizData.ReportId);
						wizData.ReportDescription = curTool.GetProperty("description");

						Filter f1 = filterFramework.GetDefaultFilter();
						f1.SelectTab("tabGeneral");
						wizData.ReportTitle = f1.GetProperty("reportTitle", true);

						//Showing the dialog
						if(havingMutex==true)
						{
							mut.releaseMutex();
							havingMutex=false;
							GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
						}

						ctrl.Invoke(OnDelegateNewScheduledCustomReports);

						break;
					// Any other WizardType only logs, and the mutex is then released by the
					// finally.
					default:
						GFILog.LogEntry(GFILogType.Error, "Incorrect wizardType value!");
						break;
				}

			}

			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error,"Exception occurred: " + err.Message);
			}
			finally
			{
				//release the mutex (no change if ! mutex)
				try
				{
					// The mutex is still held here only when a branch left before its own release,
					// for example by an exception.
					if(havingMutex==true)
					{
						mut.releaseMutex();
						havingMutex=false;
						GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
					}
				}

				catch(Exception err)
				{
					GFILog.LogEntry(GFILogType.Error,"Exception occurred: " + err.Message);
				}
			}

			// dlgRes here is the result of the wizard just shown; Abort or Ignore leads to the
			// forced-close message on ctrl's thread.
			if(dlgRes==DialogResult.Abort || dlgRes== DialogResult.Ignore)
			{
				ctrl.Invoke(OnDelegateWizardForcedToClose);
			}
		}

		/// <summary>
		/// Deletes a custom report after taking the same mutex as WorkerThread. It removes every
		/// schedule whose parent is this report, saves the schedules file, refreshes that page and
		/// releases the mutex. It then removes the filter, its explorer node, its generated-report
		/// entry and any favourite node. The fields it needs are copied to locals first, so the
		/// values in force when the thread started are used throughout.
		/// </summary>
		private void DeleteReportThread()
		{
			string sDataFile = m_sDataFile;
			string sItemId = m_strItemId;
			string sScheduledReportsFile = Config.ScheduledReportsFile;
			string sMainPluginId = m_sMainPluginId;

			IProgressCallback progressCallback = m_LoadReportDialog;
			progressCallback.SetText(Strings.GetString("IDS_SYNCH"));

			try
			{
				try
				{
					GFILog.LogEntry(GFILogType.Trace, "Attempting to create mutex.");

					if( mut.createMutex(false, "Global\\My.Mutex.Test") != 1)
					{
						GFILog.LogEntry(GFILogType.Trace, "Error or locked mutex");
						return;
					}

					//wait for the mutex to be given
					for(int a=0; a<20; a++)
					{
						progressCallback.Increment(5);

						if( mut.waitMutex(500, false) == true)
						{
							havingMutex= true;
							progressCallback.StepTo(100);
							Thread.Sleep(50);
							break;
						}
					}

					if(havingMutex==false)
					{
						GFILog.LogEntry(GFILogType.Trace, "Aborting synchronization process ...");

						//end our progress dialog
						progressCallback.End();

						ctrl.Invoke(OnDelegateWizardForcedToClose);

						return;
					}

					GFILog.LogEntry(GFILogType.Trace, "Having mutex.");

					progressCallback.StepTo(100);
					progressCallback.End();
				}
				catch(Exception err)
				{
					GFILog.LogEntry(GFILogType.Error, err.ToString());
				}
			}
			finally
			{
				//end our progress dialog whatever happens here
				if(progressCallback != null)
					progressCallback.End();

				m_LoadReportDialog.Close();
			}

			try
			{
				Framework crmiFramework = new Framework();

				crmiFramework.SetXMLFileName(sDataFile);
				FilterFramework ff = crmiFramework.LNSSData;
				ff.MoveToTool(sItemId);
				Framework crmiFramework1 = new Framework();
				crmiFramework1.SetXMLFileName(sScheduledReportsFile);
				ScheduleSettings ss = crmiFramework1.ScheduleReports;
				string filterID = "";

				// After a removal the loop asks for the current report instead of advancing; it
				// moves on only when the current report's parent differs.
				bool exists = ss.MoveFirstReport();

				while(exists == true)
				{
					filterID = ss.GetProperty("parentID");
					if(filterID == sItemId)
					{
						GFILog.LogEntry(GFILogType.Trace, "Found scheduled report with id=" + ss.GetProperty("id") + " having its parent report the current custom report with id=" + sItemId + ". Deleting scheduled report with id=" + ss.GetProperty("id"));

						ss.RemoveReport(ss.GetProperty("id"));
						exists = ss.GetCurrentReport();
					}
					else
					{
						exists = ss.MoveNextReport();
					}
				}

				//Save back scheduling xml
				ss.SaveConfigFile(sScheduledReportsFile);
				GFILog.LogEntry(GFILogType.Trace, "Scheduler xml file saved.");

				//refresh scheduled reports page
				_Framework.SendRequest(this, "ScheduledReport", "RefreshScheduledList", false, sMainPluginId);

				try
				{
					// The mutex is released once the schedules file is saved; the finally below
					// releases it only if an earlier step threw while it was held.
					if(havingMutex==true)
					{
						mut.releaseMutex();
						havingMutex=false;
						GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
					}
				}

				catch(Exception err)
				{
					GFILog.LogEntry(GFILogType.Error, "An exception occurred. " + err.Message);
				}

				//Delete item from filterframework as we want when recaling run report to refresh data
				ff.RemoveFilter(sItemId);
				ff.SaveFilters(sDataFile);

				//Delete the node from plugin's explorer view
				_Framework.DeleteNode(sItemId);
				// The Contains test keeps Remove to ids that were recorded.
				if(m_hGeneratedReportPlugins.Contains(sItemId) == true)
				{
					m_hGeneratedReportPlugins.Remove(sItemId);
				}

				//Also delete the node from "Favorite Reports"
				//Remove from the favorite list
				_Framework.SendRequest(this, "MainApp", "RemoveFavoriteReport", false, "fav"+sItemId, sMainPluginId);
			}
			catch(Exception err)
			{
				GFILog.LogEntry(GFILogType.Error, err.ToString());
			}
			finally
			{
				try
				{
					//release the mutex (no change if ! mutex)
					if(havingMutex==true)
					{
						mut.releaseMutex();
						havingMutex=false;
						GFILog.LogEntry(GFILogType.Trace, "Released the mutex.");
					}
				}

				catch(Exception err)
				{
					GFILog.LogEntry(GFILogType.Error, "An exception occurred. " + err.Message);
				}
			}
		}

		/// <summary>
		/// Shows the edit-schedule wizard on ctrl's thread. With OK nothing more is done here;
		/// Abort and Ignore are handled by WorkerThread after Invoke returns.
		/// </summary>
		private void openEditScheduledDefaultReportWizard()
		{
			try
			{
				//open new instance of the wizard
				CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);
				cw.passControl = new CustomReportsWizard.PassControl(PassDataToWizard);
				cw.StartPosition = FormStartPosition.CenterScreen;
				dlgRes = cw.ShowDialog();

				if (dlgRes == DialogResult.OK)
				{
				}
				else if(dlgRes==DialogResult.Abort || dlgRes==DialogResult.Ignore)
				{
					
				}
				else
				{
					if (cw.GetError() == "")
						GFILog.LogEntry(GFILogType.Trace, "Wizard has been canceled by the user.");
					else
						GFILog.LogEntry(GFILogType.Error, cw.GetError());
				}
			}
			catch(Exception err)
			{															
				GFILog.LogEntry(GFILogType.Error, err.ToString());
			}
		}

		/// <summary>
		/// Shows the custom-date wizard for GetInstantParamList, which waits until
		/// SpecialWizardOpened turns false. On OK the data file is reloaded and the "fav" prefix is
		/// removed from m_strItemId itself. Cancel is logged as a trace, and any other non-OK
		/// result logs the wizard's error.
		/// </summary>
		private void openSpecialWizard()
		{
			//open new instance of the wizard
			CustomReportsWizard cw = new CustomReportsWizard(Strings, wizData);
				cw.StartPosition = FormStartPosition.CenterScreen;
			dlgRes = cw.ShowDialog();

			if (dlgRes == DialogResult.OK)
			{
				crmiFramework_config = new Framework();
				crmiFramework_config.SetXMLFileName(m_sDataFile);
				filterFramework = crmiFramework_config.LNSSData;
				filterFramework.MoveToTool(m_strItemId);
	
				if(m_strItemId.StartsWith("fav"))
				{
					m_strItemId = m_strItemId.Remove(0, 3);
				}

				if(m_strItemId.StartsWith("repPlugIn"))
				{
					filterFramework.GetDefaultFilter();
				}
				else if(m_strItemId.StartsWith("filter"))
				{
					filterFramework.FindFilter(m_strItemId);
				}					

				GFILog.LogEntry(GFILogType.Trace, "The wizard has been succeeded.");
			}
			else
			{
				if (dlgRes == DialogResult.Cancel)
				{
					GFILog.LogEntry(GFILogType.Trace, "The wizard has been canceled by the user.");
					SpecialWizardOpened = false;					

					return;
				}
				else
				{
					GFILog.LogEntry(GFILogType.Error, cw.GetError());
					SpecialWizardOpened = false;

					return;
				}
			}
			SpecialWizardOpened = false;
		}
			
		/// <summary>
		///  When a plugin wants to send a message to the main application or to another plugin,
		///  the SendRequest function of IFramework object is used.
		///  When this call is made by a plugin, the main application calls the OnPluginRequest
		///  method of another plugin.
		///  In order for a plugin to accept external calls, it must implement this OnPluginRequest 
		///  method.
		/// </summary>
		int IPlugin.OnRequest(IPlugin ipFrom, string sRequest, object[] oParams)
		{
			// Interface requests are forwarded unchanged to the OnRequest method this class
			// inherits from AppPlugIn.
			return OnRequest(ipFrom, sRequest, oParams);
		}


	}
}
