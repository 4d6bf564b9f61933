/*
 * Drives each plug-in action the way the host would: an item id picks the node, the action is
 * invoked, and the handlers passed with it answer the wizard, condition dialogs and message boxes
 * that appear. Every test starts from a temporary workspace whose data file already holds filter7
 * under the device-usage tool. The plug-in's framework is a recording host, so each result is
 * checked both in the XML files the action writes and in the host requests it makes. Private
 * wizard pages and controls are reached by their field names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CommInterface;
using ESECPlugIn;
using ProgressDialog;
using Reporter.CustomReports;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each job of the plug-in as the host starts it: a node selected, an action invoked, its
	/// wizard or message boxes answered, and the files and host requests it leaves behind.
	/// </summary>
	public class PlugInJobTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance of the class for each test, so each test gets its own
		/// workspace, which Dispose removes.
		/// </summary>
		private readonly Workspace _Workspace = new Workspace();
		/// <summary>
		/// Collects each host request the plug-in makes as one string, which the tests match in
		/// full or by prefix.
		/// </summary>
		private readonly RecordingHost _Host = new RecordingHost();
		private readonly PlugInClass _Plugin;

		public PlugInJobTests()
		{
			// Every test can rely on filter7, the custom report defined in ReportParamsTests,
			// being present under the device-usage tool.
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInDeviceUsage']", ReportParamsTests.Filter7);
			_Plugin = new PlugInClass();
			// Set before any action runs, so that the plug-in's host calls land in _Host.
			_Plugin.Framework = _Host;
		}

		public void Dispose()
		{
			_Workspace.Dispose();
		}

		private XmlElement Node(string file, string path)
		{
			return (XmlElement)_Workspace.Load(file).SelectSingleNode(path);
		}

		private static IWizardPage Page(Form wizard, int index)
		{
			// Reads the wizard's private _Pages array, which the tests index in the order that
			// Next > moves through.
			return Ui.Field<IWizardPage[]>(wizard, "_Pages")[index];
		}

		private static T Control<T>(object owner, string name)
		{
			return Ui.Field<T>(owner, name);
		}

		/// <summary>
		/// Flattens an action tree into one line, recursively: a leaf gives its Name, and an action
		/// with sub-actions gives Name(child child). For example, a Run action with sub-actions A
		/// and B gives Default:Run(A B). Every action must also carry a non-empty Text.
		/// </summary>
		private static string Names(ActionsCollection actions)
		{
			List<string> names = new List<string>();
			foreach (ActionItem action in actions)
			{
				Assert.NotEqual("", action.Text);
				names.Add(action.SubActions.Count > 0 ? action.Name + "(" + Names(action.SubActions) + ")" : action.Name);
			}
			return string.Join(" ", names.ToArray());
		}

		/// <summary>
		/// Covers four kinds of node: a default report, a custom filter, and the favourite of each,
		/// whose id is the other's id with a fav prefix. Favourites offer only run and remove, and
		/// a custom report's Run has no period sub-actions.
		/// </summary>
		[Theory]
		[InlineData("repPlugInDeviceUsage",
			"Default:Run(Default:RunForToday Default:RunForYesterday Default:RunForLast7Days Default:RunForLast30Days Default:RunForCustomDateRange) Default:AddToFavoritesList Default:New(Default:NewCustomReport Default:NewScheduledReport)",
			"TbDefault:RunForToday TbDefault:RunForYesterday TbDefault:RunForLast7Days TbDefault:RunForLast30Days TbDefault:RunForCustomDateRange TbDefault:AddToFavoritesList TbDefault:NewCustomReport TbDefault:NewScheduledReport")]
		[InlineData("filter7",
			"Custom:Run Custom:Edit Custom:Delete Custom:AddtoFavoritesList Custom:New(Custom:NewScheduledReport)",
			"TbCustom:Run TbCustom:Edit TbCustom:Delete TbCustom:AddToFavoritesList TbCustom:NewScheduledReport")]
		[InlineData("favrepPlugInDeviceUsage",
			"Default:Run(Default:RunForToday Default:RunForYesterday Default:RunForLast7Days Default:RunForLast30Days Default:RunForCustomDateRange) Default:RemoveFromFavoritesList",
			"TbDefault:RunForToday TbDefault:RunForYesterday TbDefault:RunForLast7Days TbDefault:RunForLast30Days TbDefault:RunForCustomDateRange TbDefault:RemoveFromFavoritesList")]
		[InlineData("favfilter7", "Custom:Run Custom:RemoveFromFavoritesList", "TbCustom:Run TbCustom:RemoveFromFavoritesList")]
		public void EachKindOfNodeOffersItsMenuAndToolbar(string itemId, string menu, string toolbar)
		{
			_Plugin.ItemId = itemId;
			IPlugin plugin = _Plugin;

			Assert.Equal(menu, Names(plugin.ContextMenuActions));
			Assert.Equal(toolbar, Names(plugin.ToolbarActions));
			// Every toolbar action must carry an image.
			foreach (ActionItem action in plugin.ToolbarActions)
				Assert.NotNull(action.Image);
		}

		[Fact]
		public void IconsComeFromTheEmbeddedImages()
		{
			// A known embedded name gives a 16 by 16 image, and an empty name gives null rather
			// than an exception.
			Assert.Equal(new Size(16, 16), _Plugin.GetIcon("deviceusage.png").Size);
			Assert.Null(_Plugin.GetIcon(""));
		}

		[Fact]
		public void NewCustomReportCopiesTheDefaultFilterWithTheChosenConditions()
		{
			_Plugin.ItemId = "repPlugInDeviceUsage";

			// The two Add... clicks are answered by the two dialog handlers that follow, in that
			// order. The period page is passed with its defaults untouched.
			Ui.Run(delegate { Ui.Call(_Plugin, "EventOnAction_NewCustomReport", (object)null); },
				delegate (Form wizard)
				{
					Control<TextBox>(Page(wizard, 0), "edName").Text = "Lab devices";
					Ui.Click(wizard, "Add...");
					Ui.Click(wizard, "Add...");
					Ui.Click(wizard, "Next >");
					Ui.Click(wizard, "Next >");
					Control<ComboBox>(Page(wizard, 2), "cbSort").SelectedIndex = 2;
					Ui.Click(wizard, "Finish");
				},
				delegate (Form dialog)
				{
					Control<TextBox>(dialog, "edValue").Text = "LAB";
					Ui.Click(dialog, "OK");
				},
				delegate (Form dialog)
				{
					// As the asserts below show, field index 5 is Event type and value index 2 is
					// Access denied, which is stored with realValue 3. Link operator index 1 is
					// OR.
					Control<ComboBox>(dialog, "cbFilterField").SelectedIndex = 5;
					Control<ComboBox>(dialog, "cbValue").SelectedIndex = 2;
					Control<ComboBox>(dialog, "cbLinkOperator").SelectedIndex = 1;
					Ui.Click(dialog, "OK");
				});

			// The new filter takes the id filter1 even though filter7 already exists, and the host
			// is asked to add it under the default report.
			Assert.Contains("AddSubnodes repPlugInDeviceUsage, Lab devices, filter1", _Host.Requests);
			XmlElement filter = Node(_Workspace.DataFile, "//tool[@toolId='repPlugInDeviceUsage']/filter[@id='filter1']");
			Assert.Equal("Lab devices", filter.GetAttribute("name"));
			Assert.Equal("deviceusage.png", filter.GetAttribute("imageIndex"));
			XmlNodeList rows = filter.SelectNodes("tab[@id='tabGeneral']/query");
			// The first row has no link operator. The second carries OR and hasSampleValue 1, with
			// the list entry's realValue stored beside its text.
			Assert.Equal("Computer name|is equal to||LAB|0", Row(rows[0]));
			Assert.Equal("Event type|is|OR|Access denied|1", Row(rows[1]));
			Assert.Equal("3", ((XmlElement)rows[1]).GetAttribute("realValue"));
			Assert.Equal("2", ((XmlElement)filter.SelectSingleNode("tab[@id='tabGeneral']")).GetAttribute("sortSelected"));
			// relativeVal 2 is never set by the test, so it is the period page's starting choice.
			Assert.Equal("2", ((XmlElement)filter.SelectSingleNode("tab[@id='tabPeriod']")).GetAttribute("relativeVal"));
		}

		private static string Row(XmlNode row)
		{
			XmlElement e = (XmlElement)row;
			// Joins the parts a condition row stores into
			// name|condition|operator|value|hasSampleValue, so a row can be compared on one line.
			return e.GetAttribute("name") + "|" + e.GetAttribute("stringcondition") + "|" + e.GetAttribute("operator") + "|" + e.InnerText + "|" + e.GetAttribute("hasSampleValue");
		}

		[Fact]
		public void EditCustomReportRenamesItAndSavesTheRemainingRows()
		{
			_Plugin.ItemId = "filter7";

			Ui.Run(delegate { Ui.Call(_Plugin, "EventOnAction_EditCustomReport", (object)null); },
				delegate (Form wizard)
				{
					Control<TextBox>(Page(wizard, 0), "edName").Text = "Denied only";
					// Removing the first condition makes the Event type row first, and its saved
					// copy below has lost its OR operator.
					Control<ListView>(Page(wizard, 0), "lvConditions").Items[0].Selected = true;
					Ui.Click(wizard, "Remove");
					Ui.Click(wizard, "Next >");
					// A date range is saved as selectedType 3, with its ends stored as OLE
					// Automation day numbers. The start's whole part is 45413, the day number of
					// the From date, and its fraction depends on the picker's time of day.
					Control<RadioButton>(Page(wizard, 1), "rbDateRange").Checked = true;
					Control<DateTimePicker>(Page(wizard, 1), "dtFromDate").Value = new DateTime(2024, 5, 1);
					Control<DateTimePicker>(Page(wizard, 1), "dtToDate").Value = new DateTime(2024, 5, 31);
					Ui.Click(wizard, "Next >");
					Ui.Click(wizard, "Finish");
				});

			Assert.Contains("RenameNode filter7, Denied only", _Host.Requests);
			XmlElement filter = Node(_Workspace.DataFile, "//filter[@id='filter7']");
			Assert.Equal("Denied only", filter.GetAttribute("name"));
			XmlNodeList rows = filter.SelectNodes("tab[@id='tabGeneral']/query");
			Assert.Equal(1, rows.Count);
			Assert.Equal("Event type|is||Access denied|1", Row(rows[0]));
			XmlElement period = (XmlElement)filter.SelectSingleNode("tab[@id='tabPeriod']");
			Assert.Equal("3", period.GetAttribute("selectedType"));
			Assert.StartsWith("45413.", period.GetAttribute("rangeFirst"));
			// The test leaves working hours alone, so filter7's outside value survives the edit.
			Assert.Equal("outside", period.GetAttribute("workHours"));
		}

		/// <summary>
		/// Passes the first page as it stands and sets the time page to repeat every 2 units of
		/// interval unit index 1, starting two days from today. It ends on the third page.
		/// </summary>
		private static void NextToAdvancedPage(Form wizard)
		{
			Ui.Click(wizard, "Next >");
			IWizardPage time = Page(wizard, 1);
			Control<RadioButton>(time, "rbGenerateEvery").Checked = true;
			Control<TextBox>(time, "edInterval").Text = "2";
			Control<ComboBox>(time, "cbIntervalUnit").SelectedIndex = 1;
			Control<DateTimePicker>(time, "dtStartDate").Value = DateTime.Today.AddDays(2);
			Ui.Click(wizard, "Next >");
		}

		[Fact]
		public void NewScheduleOfADefaultReportSavesItsPeriodTimeAndDelivery()
		{
			_Plugin.ItemId = "repPlugInDeviceUsage";

			Ui.Run(delegate { _Plugin.EventOnAction_NewScheduledDefaultReport(null); },
				delegate (Form wizard)
				{
					IWizardPage period = Page(wizard, 0);
					Control<RadioButton>(period, "rbMonth").Checked = true;
					Control<TextBox>(period, "edYear").Text = "2024";
					Control<ComboBox>(period, "cbMonth").SelectedIndex = 1;
					NextToAdvancedPage(wizard);
					// With e-mail off and export left on, the report gets export 1 and sendemail
					// 0.
					Control<CheckBox>(Page(wizard, 2), "chkMail").Checked = false;
					Ui.Click(wizard, "Finish");
				});

			Assert.Contains("AddNewScheduledReport", _Host.Requests);
			XmlElement report = Node(_Workspace.ScheduleFile, "//report[@id='schedule1']");
			Assert.Equal("repPlugInDeviceUsage", report.GetAttribute("parentID"));
			// Each value comes from one control: every 1 from rbGenerateEvery, cuantum 2 from
			// edInterval, and unit 1 from the combo index. Export 1 comes from the untouched
			// export box, and sendemail 0 from the cleared chkMail.
			Assert.Equal("1|2|1|1|0", report.GetAttribute("every") + "|" + report.GetAttribute("cuantum") + "|" + report.GetAttribute("unit") + "|" + report.GetAttribute("export") + "|" + report.GetAttribute("sendemail"));
			Assert.Equal("Device usage", ((XmlElement)report.SelectSingleNode("tabGeneral")).GetAttribute("reportTitle"));
			XmlElement period2 = (XmlElement)report.SelectSingleNode("tabPeriod");
			// rbMonth is saved as selectedType 2, and monthMonth is the zero-based combo index, so
			// index 1 is stored as 1.
			Assert.Equal("2|2024|1", period2.GetAttribute("selectedType") + "|" + period2.GetAttribute("monthYear") + "|" + period2.GetAttribute("monthMonth"));
			Assert.Equal("reports@localhost", ((XmlElement)report.SelectSingleNode("email")).GetAttribute("from"));
		}

		[Fact]
		public void NewScheduleOfACustomReportStartsFromItsFilter()
		{
			_Plugin.ItemId = "filter7";

			Ui.Run(delegate { _Plugin.EventOnAction_NewScheduledCustomReport(null); },
				delegate (Form wizard)
				{
					// The period page is left as the filter set it, so the schedule takes
					// filter7's title, its day period and its working hours.
					NextToAdvancedPage(wizard);
					Ui.Click(wizard, "Finish");
				});

			Assert.Contains("AddNewScheduledReport", _Host.Requests);
			XmlElement report = Node(_Workspace.ScheduleFile, "//report[@id='schedule1']");
			Assert.Equal("filter7", report.GetAttribute("parentID"));
			Assert.Equal("Escapes report", ((XmlElement)report.SelectSingleNode("tabGeneral")).GetAttribute("reportTitle"));
			XmlElement period = (XmlElement)report.SelectSingleNode("tabPeriod");
			Assert.Equal("1|46000.5|outside", period.GetAttribute("selectedType") + "|" + period.GetAttribute("dayDate") + "|" + period.GetAttribute("workHours"));
		}

		[Fact]
		public void EditScheduleChangesItInPlaceAndKeepsItsOwnFolder()
		{
			// A one-time schedule with its own export folder and no e-mail.
			_Workspace.Append(_Workspace.ScheduleFile, "/ScheduledReports",
				"<report id='schedule5' parentID='repPlugInDeviceUsage' onetime='1' every='0' date='47000.5' export='1' sendemail='1'>" +
				"<tabGeneral reportTitle='Weekly' /><tabPeriod selectedType='0' relativeVal='2' />" +
				"<folder isUsed='1' folder='/srv/out' format='2' /><email isUsed='0' /></report>");

			Ui.Run(delegate { _Plugin.EditScheduledDefaultReportSettings("schedule5"); },
				delegate (Form wizard)
				{
					// The wizard opens on the saved relative period: relativeVal 2 preselects
					// index 2.
					Assert.Equal(2, Control<ComboBox>(Page(wizard, 0), "cbRelative").SelectedIndex);
					NextToAdvancedPage(wizard);
					Ui.Click(wizard, "Finish");
				});

			XmlNodeList reports = _Workspace.Load(_Workspace.ScheduleFile).SelectNodes("//report");
			// There is still one report, so editing replaced schedule5 rather than adding another.
			Assert.Equal(1, reports.Count);
			XmlElement report = (XmlElement)reports[0];
			// onetime drops to 0 and every becomes 1 once the time page switches to a repeating
			// schedule.
			Assert.Equal("0|1|2|1", report.GetAttribute("onetime") + "|" + report.GetAttribute("every") + "|" + report.GetAttribute("cuantum") + "|" + report.GetAttribute("unit"));
			XmlElement folder = (XmlElement)report.SelectSingleNode("folder");
			// The folder settings come through unchanged because the test never touches the
			// delivery page.
			Assert.Equal("1|/srv/out|2", folder.GetAttribute("isUsed") + "|" + folder.GetAttribute("folder") + "|" + folder.GetAttribute("format"));
			Assert.Equal("Weekly", ((XmlElement)report.SelectSingleNode("tabGeneral")).GetAttribute("reportTitle"));
		}

		[Fact]
		public void CustomDateRunTakesThePeriodChosenInTheWizard()
		{
			_Plugin.ItemId = "filter7";
			UserControl appControl = new UserControl();
			// CreateControl gives the control its window handle before it is passed to
			// GetInstantParamList.
			appControl.CreateControl();
			string[] list = null;

			Ui.Run(delegate { list = _Plugin.GetInstantParamList("CustomDate", "", "DB_MSSQLSERVER", appControl); },
				delegate (Form wizard)
				{
					Control<RadioButton>(Page(wizard, 0), "rbMonth").Checked = true;
					Control<TextBox>(Page(wizard, 0), "edYear").Text = "2023";
					// Month index 10 is the eleventh month of 2023, which gives the whole-month
					// period asserted below.
					Control<ComboBox>(Page(wizard, 0), "cbMonth").SelectedIndex = 10;
					Ui.Click(wizard, "Finish");
				});

			ReportParamsTests.SamePeriod(new DateTime(2023, 11, 1), new DateTime(2023, 11, 30, 23, 59, 59), list[0]);
			// The sort still comes from filter7. The filter's stored period stays selectedType 1,
			// so the wizard's month is used for this run and is not written back.
			Assert.Equal(" ORDER BY [USERNAME] DESC", list[1]);
			Assert.Equal("1", Node(_Workspace.DataFile, "//filter[@id='filter7']/tab[@id='tabPeriod']").GetAttribute("selectedType"));
		}

		[Theory]
		[InlineData("repPlugInDeviceUsage", "Config", "//tool[@id='repPlugInDeviceUsage']", "Device usage")]
		[InlineData("filter7", "Data", "//filter[@id='filter7']", "Escapes")]
		public void FavouriteIsAddedOnceAndRemoved(string itemId, string file, string path, string name)
		{
			// A default report's favourite flag lives in the config file, and a custom report's in
			// the data file.
			string fileName = file == "Config" ? _Workspace.ConfigFile : _Workspace.DataFile;
			_Plugin.ItemId = itemId;

			Ui.Run(delegate { _Plugin.EventOnAction_AddFavoriteReport(null); }, Ui.Press("Yes"));
			Assert.Equal("1", Node(fileName, path).GetAttribute("favorite"));
			// The favourite's host id is fav plus the item id. The rest of the request after the
			// last comma is not checked.
			Assert.StartsWith("AddFavoriteReport plugin, " + name + ", fav" + itemId + ", ", _Host.Requests[0]);

			// Adding the same report again shows a message and makes no new host request.
			ModalDriver again = Ui.Run(delegate { _Plugin.EventOnAction_AddFavoriteReport(null); }, Ui.Press("OK"));
			Assert.Contains("already in the favorites list", again.Texts[0]);
			Assert.Equal(1, _Host.Requests.Count);

			// Removal is invoked from the favourite node and clears the flag on the original node.
			_Plugin.ItemId = "fav" + itemId;
			Ui.Run(delegate { _Plugin.EventOnAction_RemoveFavoriteReport(null); }, Ui.Press("Yes"));
			Assert.Equal("0", Node(fileName, path).GetAttribute("favorite"));
			Assert.Equal("RemoveFavoriteReport fav" + itemId + ", mainPluginESEC4Id", _Host.Requests[1]);
		}

		[Theory]
		[InlineData("EventOnAction_RunReport")]
		[InlineData("EventOnAction_DeleteCustomReport")]
		public void RunAndDeleteStopAtTheLicenceCheck(string action)
		{
			_Plugin.ItemId = "filter7";
			// The action receives an item named like the custom Run action.
			ActionItem item = new ActionItem();
			item.Name = "Custom:Run";

			ModalDriver driver = Ui.Run(delegate { Ui.Call(_Plugin, action, item); }, Ui.Press("OK"));

			// The licence check refuses, so neither a load nor a delete request reaches the host,
			// and filter7 stays in the data file.
			Assert.Contains("No valid licence key", driver.Texts[0]);
			Assert.DoesNotContain(_Host.Requests, delegate (string r) { return r.StartsWith("LoadReport") || r.StartsWith("DeleteNode"); });
			Assert.NotNull(Node(_Workspace.DataFile, "//filter[@id='filter7']"));
		}

		[Fact]
		public void BusyMutexKeepsTheWizardClosed()
		{
			// taken ensures the mutex is held before the action runs, and release lets the holder
			// give it back.
			ManualResetEvent taken = new ManualResetEvent(false);
			ManualResetEvent release = new ManualResetEvent(false);
			Thread holder = new Thread(delegate ()
			{
				// Owned by waiting for it: a mutex of that name may already exist in this process.
				Mutex mutex = new Mutex(false, "Global\\My.Mutex.Test");
				mutex.WaitOne();
				taken.Set();
				release.WaitOne();
				// A mutex can be released only by the thread that owns it, which is why the holder
				// thread releases it rather than the test thread.
				mutex.ReleaseMutex();
			});
			holder.Start();
			taken.WaitOne();
			_Plugin.ItemId = "repPlugInDeviceUsage";

			ModalDriver driver;
			try
			{
				// No handlers are passed, because with the mutex held no wizard or message box
				// appears.
				driver = Ui.Run(delegate { _Plugin.EventOnAction_NewScheduledDefaultReport(null); });
			}
			finally
			{
				// Released in finally, so the holder thread ends and Join returns even if the
				// action throws.
				release.Set();
				holder.Join();
			}

			Assert.Empty(driver.Texts);
			Assert.Empty(_Host.Requests);
			Assert.Null(Node(_Workspace.ScheduleFile, "//report"));
		}

		/// <summary>
		/// Starts where the delete action goes once the licence check has passed.
		/// </summary>
		[Fact]
		public void DeletePastTheLicenceCheckRemovesTheReportAndAllItsSchedules()
		{
			_Workspace.Append(_Workspace.ScheduleFile, "/ScheduledReports",
				"<report id='s1' parentID='filter7' /><report id='s2' parentID='filter7' /><report id='s3' parentID='repPlugInDeviceUsage' /><report id='s4' parentID='filter7' />");
			_Plugin.ItemId = "filter7";
			// The dialog and a mutex object are put into the plug-in's private fields before the
			// thread method starts.
			LoadReportDialog dialog = new LoadReportDialog(true);
			typeof(PlugInClass).GetField("m_LoadReportDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(_Plugin, dialog);
			typeof(PlugInClass).GetField("mut", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(_Plugin, new MutexClass());
			Thread worker = new Thread(delegate () { Ui.Call(_Plugin, "DeleteReportThread"); });

			worker.Start();
			// ShowDialog blocks the test thread while the worker runs. PumpUntil then waits up to
			// 30000 ms for the worker to end.
			dialog.ShowDialog();
			Ui.PumpUntil(delegate { return !worker.IsAlive; }, 30000);

			XmlNodeList reports = _Workspace.Load(_Workspace.ScheduleFile).SelectNodes("//report");
			// Only s3 survives, because its parent is the default report while s1, s2 and s4
			// belong to filter7.
			Assert.Equal(1, reports.Count);
			Assert.Equal("s3", ((XmlElement)reports[0]).GetAttribute("id"));
			Assert.Null(Node(_Workspace.DataFile, "//filter[@id='filter7']"));
			// Order matters: the schedule list is refreshed, then the node is deleted, then its
			// favourite is removed.
			Assert.Equal(new string[] { "RefreshScheduledList mainPluginESEC4Id", "DeleteNode filter7", "RemoveFavoriteReport favfilter7, mainPluginESEC4Id" }, _Host.Requests.ToArray());
		}
	}
}
