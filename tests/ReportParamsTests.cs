/*
 * Checks the SQL fragments and cover-page values the plug-in derives from a stored filter or
 * schedule. Each test gets a temporary workspace whose data file holds Filter7 under the
 * device-usage tool. Some tests also add a filter8 under the file-transfers tool, carrying only
 * the attributes they exercise. Filters are read back through the framework's filter reader.
 * Expected periods are built with Period and compared with all spaces removed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using AppPlugin;
using ESECPlugIn;
using reporterCRMI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The SQL pieces and cover-page values the plug-in builds from a filter of the data file.
	/// </summary>
	public class ReportParamsTests : IDisposable
	{
		// A custom report of Device usage: two condition rows in brackets, a day period, working
		// hours "outside", sorted by user name, descending.
		public const string Filter7 =
			"<filter id='filter7' name='Escapes' queryId='repPlugInDeviceUsage' description='Seven' showCoverPage='1' imageIndex='deviceusage.png'>" +
			"<tab id='tabGeneral' reportTitle='Escapes report' sortFields='computer,user' sortSelected='1' sortDirection='descending'>" +
			"<query name='Computer name' stringcondition='includes' operator='' lbracket='1'>a'b[c]%d*e#f</query>" +
			"<query name='Event type' stringcondition='is' operator='OR' hasSampleValue='1' realValue='3' rbracket='1'>Access denied</query>" +
			"</tab><tab id='tabPeriod' selectedType='1' dayDate='46000.5' workHours='outside' /></filter>";

		/// <summary>
		/// The working-hours clause for outside, shared by the tests that read filter7.
		/// </summary>
		public const string WorkingHoursOutside = " (DATEPART(HOUR, [MESSAGE_TIMESTAMP])<8 OR DATEPART(HOUR, [MESSAGE_TIMESTAMP])>17) AND [CORRECTED_DAY] IN (2,3,4,5,6)";

		private readonly Workspace _Workspace = new Workspace();

		public ReportParamsTests()
		{
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInDeviceUsage']", Filter7);
		}

		public void Dispose()
		{
			_Workspace.Dispose();
		}

		private Filter ReadFilter(string id)
		{
			Framework framework = new Framework();
			framework.SetXMLFileName(_Workspace.DataFile);
			FilterFramework filters = framework.LNSSData;
			// The reader is moved to the tool first. An id starting with filter then finds that
			// custom filter, and any other id gives the tool's default filter.
			filters.MoveToTool(id);
			return id.StartsWith("filter") ? filters.FindFilter(id) : filters.GetDefaultFilter();
		}

		/// <summary>
		/// The period clause for an inclusive range, in the day numbers the database stores.
		/// </summary>
		public static string Period(DateTime from, DateTime to)
		{
			// ToOADate minus two is the day number written into the clause, with seven decimals in
			// the invariant culture so the separator is a dot. A day's first second has a zero
			// fraction, and 23:59:59 adds 86399/86400, which is 0.9999884.
			return string.Format(" CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= {0} AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= {1}",
				(from.ToOADate() - 2).ToString("F7", CultureInfo.InvariantCulture), (to.ToOADate() - 2).ToString("F7", CultureInfo.InvariantCulture));
		}

		public static void SamePeriod(DateTime from, DateTime to, string actual)
		{
			// Spaces are stripped from both sides, so only the bounds and operators have to match.
			Assert.Equal(Period(from, to).Replace(" ", ""), actual.Replace(" ", ""));
		}

		[Fact]
		public void ConditionRowsBecomeOneBracketedClauseWithEscapedValues()
		{
			string where = ReportParamsClass.GetTabGeneralDataParam("Custom", ReadFilter("filter7"), new PluginConfig("mainPluginESEC4Id").FilterQueriesFile);

			// Filter7's lbracket and rbracket wrap both rows in one group, joined by the second
			// row's OR. In the value, the quote is doubled and each of [, ], %, * and # is put in
			// brackets, and includes becomes LIKE with % at both ends. Event type is compared by
			// its realValue 3, not its text.
			Assert.Equal("( (( [AGENT_LOGS].[COMPUTER_NAME] LIKE '%a''b[[]c[]][%]d[*]e[#]f%') OR ([AGENT_LOGS].[MESSAGE_TYPE] = 3) ))", where);
		}

		/// <summary>
		/// A day period covers the whole day whatever the fraction, so 46000.5 still starts at
		/// midnight. monthMonth is zero-based, so 1 gives the second month, ending on its last
		/// second. A range keeps the time of day: 45000.25 starts at 06:00 and 45010.75 ends at
		/// 18:00.
		/// </summary>
		[Theory]
		[InlineData("selectedType='1' dayDate='46000.5'", "2025-12-09 00:00:00", "2025-12-09 23:59:59")]
		[InlineData("selectedType='2' monthYear='2024' monthMonth='1'", "2024-02-01 00:00:00", "2024-02-29 23:59:59")]
		[InlineData("selectedType='3' rangeFirst='45000.25' rangeLast='45010.75'", "2023-03-15 06:00:00", "2023-03-25 18:00:00")]
		public void PeriodClauseCoversTheChosenDayMonthOrRange(string period, string from, string to)
		{
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInFileTransfers']",
				"<filter id='filter8' name='p'><tab id='tabPeriod' " + period + " /></filter>");

			string clause = ReportParamsClass.GetTabPeriodDataParam("Custom", ReadFilter("filter8"));

			SamePeriod(DateTime.Parse(from, CultureInfo.InvariantCulture), DateTime.Parse(to, CultureInfo.InvariantCulture), clause);
		}

		[Fact]
		public void RelativePeriodOfYesterdayIsTheWholeDayBeforeToday()
		{
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInFileTransfers']",
				"<filter id='filter8' name='p'><tab id='tabPeriod' selectedType='0' relativeVal='1' /></filter>");

			string clause = ReportParamsClass.GetTabPeriodDataParam("Custom", ReadFilter("filter8"));

			// Yesterday runs from midnight of the day before to one second before today's
			// midnight.
			SamePeriod(DateTime.Today.AddDays(-1), DateTime.Today.AddSeconds(-1), clause);
		}

		[Theory]
		[InlineData("outside", WorkingHoursOutside)]
		[InlineData("weekend", " [CORRECTED_DAY] NOT IN (2,3,4,5,6)")]
		[InlineData("all", "")]
		public void WorkingHoursComeFromTheSettingsFile(string workHours, string expected)
		{
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInFileTransfers']",
				"<filter id='filter8' name='p'><tab id='tabPeriod' workHours='" + workHours + "' /></filter>");

			Assert.Equal(expected, ReportParamsClass.GetTabPeriodWorkingHoursDataParam("Custom", ReadFilter("filter8")));
		}

		[Fact]
		public void SortClauseNamesTheSelectedFieldOrNothingWhenDisabled()
		{
			// sortSelected 1 picks the second entry of sortFields, user, and descending adds DESC.
			Assert.Equal(" ORDER BY [USERNAME] DESC", ReportParamsClass.GetSortConditionParam(ReadFilter("filter7")));

			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInFileTransfers']",
				"<filter id='filter8' name='p'><tab id='tabGeneral' sortFields='disabled' sortSelected='0' /></filter>");
			// sortFields disabled gives null, not an empty string.
			Assert.Null(ReportParamsClass.GetSortConditionParam(ReadFilter("filter8")));
		}

		[Fact]
		public void SqlStringFillsEveryPlaceholderAndBlanksEmptyOnes()
		{
			PlugInClass plugin = new PlugInClass();

			string full = plugin.GetSqlString("repPlugInFileTransfers", new string[] { "X = 1", " ORDER BY [USERNAME] ", "Y = 2" });
			// Element 0 joins the inner WHERE with AND, element 2 becomes the outer WHERE, and
			// element 1 is appended as the sort.
			Assert.EndsWith("WHERE [MESSAGE_TYPE] = 5 AND X = 1) AS [AGENT_LOGS] WHERE Y = 2 ORDER BY [USERNAME] ", full);

			string empty = plugin.GetSqlString("repPlugInDeviceUsage", new string[] { "", null, "" });
			// Empty strings remove the where placeholders, but a null sort leaves the sort
			// placeholder text in the SQL.
			Assert.EndsWith("FROM [AGENT_LOGS]) AS [AGENT_LOGS] LEFT JOIN [DEVICE_CLASSES] ON [DEVICE_CLASSES].[CLASS_ID] = [AGENT_LOGS].[DEVICE_CLASS][%sortcondition]", empty);

			// A null array leaves the where placeholder in place.
			Assert.Contains("[AGENT_LOGS][%wherecondition])", plugin.GetSqlString("repPlugInDeviceUsage", null));
		}

		[Fact]
		public void SubReportSqlFillsTheConditionAndTheSort()
		{
			// The sub-report SQL takes only two elements: the condition and the sort.
			string sql = new PlugInClass().GetSQLForSubReport("repPlugInDeviceUsage", new string[] { "X = 1", " ORDER BY [USERNAME]" });

			Assert.Contains("FROM [AGENT_LOGS] WHERE X = 1) AS [AGENT_LOGS]", sql);
			Assert.EndsWith(" ORDER BY [USERNAME]", sql);
		}

		[Theory]
		[InlineData("ESEC3_Today", 0, 0)]
		[InlineData("ESEC3_Yesterday", -1, -1)]
		[InlineData("ESEC3_Last7Days", -6, 0)]
		[InlineData("ESEC3_Last30Days", -29, 0)]
		public void InstantParamsOfAFixedRunSpanItsDays(string runCondition, int firstDay, int lastDay)
		{
			PlugInClass plugin = new PlugInClass();
			plugin.ItemId = "repPlugInDeviceUsage";

			string[] list = plugin.GetInstantParamList(runCondition, "", "DB_MSSQLSERVER", null);

			// Each fixed run ends one second before the midnight after its last day, so Last7Days
			// spans today and the six days before it.
			SamePeriod(DateTime.Today.AddDays(firstDay), DateTime.Today.AddDays(lastDay + 1).AddSeconds(-1), list[0]);
			Assert.Equal(" ORDER BY [COMPUTER_NAME] ASC", list[1]);
			// Default reports get the computer-name sort, ascending, and no working-hours clause.
			Assert.Equal("", list[2]);
		}

		[Fact]
		public void InstantParamsOfAFavouriteCustomReportUseItsOwnFilter()
		{
			PlugInClass plugin = new PlugInClass();
			plugin.ItemId = "favfilter7";

			string[] list = plugin.GetInstantParamList("Custom", "", "DB_MSSQLSERVER", null);

			// The fav prefix is stripped from ItemId, so the run reads filter7 itself.
			Assert.Equal("filter7", plugin.ItemId);
			SamePeriod(new DateTime(2025, 12, 9), new DateTime(2025, 12, 9, 23, 59, 59), list[0]);
			Assert.Equal(" ORDER BY [USERNAME] DESC", list[1]);
			Assert.Equal(WorkingHoursOutside, list[2]);
		}

		[Fact]
		public void ReportParamsOfACustomReportJoinItsConditionsAndPeriod()
		{
			PlugInClass plugin = new PlugInClass();
			ReportParamsClass reportParams = (ReportParamsClass)plugin.GetReportParams();

			string[] data = reportParams.GetDataParam(plugin, ReadFilter("filter7"));
			string[,] values = reportParams.GetParametersValues(ReadFilter("filter7"), "Custom");

			Assert.StartsWith("( (( [AGENT_LOGS].[COMPUTER_NAME] LIKE", data[0]);
			// The condition group and the period are joined by AND into the first element.
			Assert.Contains("= 3) )) AND  CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP]", data[0]);
			Assert.Equal(" ORDER BY [USERNAME] DESC", data[1]);
			Assert.Equal(WorkingHoursOutside, data[2]);
			// Column 1 of the parameter table holds values, and column 0 holds names, as row 21
			// shows.
			Assert.Equal("Escapes report", values[1, 1]);
			Assert.Equal("Seven", values[2, 1]);
			Assert.Equal("Filters applied", values[3, 1]);
			Assert.Equal(new DateTime(2025, 12, 9).ToString(), values[4, 1]);
			Assert.Equal("User name, ascending", values[8, 1]);
			Assert.Equal("CP_Columns", values[21, 0]);
			Assert.Equal("Agent logs", values[22, 1]);
		}

		[Fact]
		public void ReportParamsOfAScheduleOfADefaultReportTakeTheSchedulesPeriod()
		{
			_Workspace.Append(_Workspace.ScheduleFile, "/ScheduledReports",
				"<report id='schedule4' parentID='repPlugInDeviceUsage'><tabGeneral reportTitle='Monthly' />" +
				"<tabPeriod selectedType='2' monthYear='2024' monthMonth='1' workHours='weekend' /></report>");
			Framework framework = new Framework();
			framework.SetXMLFileName(Config.ScheduledReportsFile);
			ScheduleSettings schedule = framework.ScheduleReports;
			PlugInClass plugin = new PlugInClass();
			IEntityPlugin reportParams = plugin.GetReportParams();

			schedule.MoveToReport("schedule4");
			// schedule4 is selected before each of the two calls.
			string[] data = reportParams.GetDataParam(plugin, schedule, "", "DB_MSSQLSERVER", ReadFilter("repPlugInDeviceUsage"));
			schedule.MoveToReport("schedule4");
			string[,] values = reportParams.GetParametersValues(schedule, "Custom", ReadFilter("repPlugInDeviceUsage"));

			// The schedule's month period and weekend hours replace the default report's, while
			// the default sort is kept.
			SamePeriod(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29, 23, 59, 59), data[0]);
			Assert.Equal(" ORDER BY [COMPUTER_NAME] ASC", data[1]);
			Assert.Equal(" [CORRECTED_DAY] NOT IN (2,3,4,5,6)", data[2]);
			// The cover title is the tool's Device usage, not the schedule's Monthly, and row 5
			// holds the end of the period.
			Assert.Equal("Device usage", values[1, 1]);
			Assert.Equal("No filters applied", values[3, 1]);
			Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 59).ToString(), values[5, 1]);
		}
	}
}
