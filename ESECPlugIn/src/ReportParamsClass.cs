/*
 * Builds what a report run needs from a filter and, for scheduled runs, from schedule settings: a
 * name/value table for the cover page (titles, label texts, date range, user, sort text) and SQL
 * fragments for the WHERE and ORDER BY parts. GetParametersValues fills the cover-page table.
 * GetDataParam joins the general-tab conditions, built per filter query by FormatQueryString, with
 * the period-tab timestamp range using AND, and returns the sort clause and the working-hours
 * condition in their own slots. Filter, ScheduleSettings and ResStrings each carry a current
 * selection, so reads are preceded by SelectTab, SetScheduledWorkingNode or SetModule. Timestamps
 * are compared as decimals against ToOADate values shifted by 2 and printed with seven decimals in
 * en-US format.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using reporterCRMI;
using GfiLogging;
using System.Globalization;
using AppPlugin;

namespace ESECPlugIn
{
    /// <summary>
    /// Implements IEntityPlugin with no user interface of its own. The control property is null,
    /// the label is empty and the load, save, validate and message members do nothing or accept
    /// everything; the work is done by the parameter and data methods.
    /// </summary>
    public class ReportParamsClass : IEntityPlugin
    {
        private const string _MsAccessId = "DB_MSACCESS";
        private const string _MsSQLServerId = "DB_MSSQLSERVER";
        /// <summary>
        /// Supplies FilterQueriesFile, used to build the general-tab conditions, and
        /// PluginDataFile, which is only logged, to the GetDataParam overloads.
        /// </summary>
        private PluginConfig m_plugin;
        /// <summary>
        /// Shared string source whose current module is switched by SetModule; every GetString
        /// reads from whichever module was set last, so the order of SetModule and GetString calls
        /// in the filter overload of GetParametersValues matters. The schedule overload builds its
        /// own ResStrings instead of using this one.
        /// </summary>
        private ResStrings m_resStrings;

        /// <summary>
        /// Stores both references as given; neither is read until a method runs.
        /// </summary>
        public ReportParamsClass(PluginConfig pc, ResStrings resStrings) {
            this.m_plugin = pc;
            this.m_resStrings = resStrings;
        }

        /// <summary>
        /// Always null, so a host gets no control from this plugin.
        /// </summary>
        UserControl IEntityPlugin.PluginControl {
            get {
                return null;
            }
        }

        /// <summary>
        /// No label text is supplied; the result is always the empty string.
        /// </summary>
        public string GetLabel() {
            return "";
        }

        /// <summary>
        /// Returns [name, value] rows for the cover page of an interactive run, or null when the
        /// period tab's selectedType or relativeVal cannot be parsed as an integer. Rows 0 to 20
        /// have fixed names; rows 21 onward hold the module's extra parameters. ESEC3_* run
        /// conditions pick fixed ranges, CustomDate and Custom read the range from the filter's
        /// tabPeriod, and any other runCondition leaves rows 4 and 5, the date range, null.
        /// </summary>
        public string[,] GetParametersValues(Filter filter, string runCondition) {
            CultureInfo culture = new CultureInfo("en-US", false);
            
            // An empty id selects the parent's toolId as the module, otherwise the filter's
            // queryId is used; the chosen id, prefixed with IDS_, names the resource module that
            // holds the extra parameter list.
            string qId = filter.GetProperty("id");
            string moduleId = "";
            if (qId == "") {
                moduleId = filter.GetParentProperty("toolId");
            } else {
                moduleId = filter.GetProperty("queryId");
            }
            // Selects tabGeneral, the tab that showCoverPage, reportTitle and description are read
            // from below.
            filter.SelectTab("tabGeneral");
            // Must run before IDS_paramNames is read, because GetString looks up in the module set
            // last.
            m_resStrings.SetModule("IDS_" + moduleId);

            string parameterNames = m_resStrings.GetString("IDS_paramNames");
            // IDS_paramNames is a ';'-separated list, and Split always yields at least one
            // element, so even an empty list adds one extra row whose name is empty.
            string[] extraGeneralTabParams = parameterNames.Split(';');
            // 21 fixed rows plus one per listed name: a list 'A;B' gives a 23 x 2 table with the
            // extras at rows 21 and 22.
            string[,] retval = new string[21 + extraGeneralTabParams.Length, 2];
            // Names are taken by position and values from IDS_param[1], IDS_param[2] and so on, so
            // the j-th name (1-based) pairs with IDS_param[j]; for example i = 0 writes row 21
            // with the first name and IDS_param[1].
            for (int i = 0; i < extraGeneralTabParams.Length; i++) {
                int j = i + 1;
                retval[i + 21, 0] = extraGeneralTabParams[i];
                retval[i + 21, 1] = m_resStrings.GetString("IDS_param[" + j + "]");
            }
            // Switches to the shared cover-page module for the label texts in rows 9 to 20. Rows
            // are written out of numeric order; each index keeps the same meaning in both
            // overloads, and row 7 repeats the title from row 1.
            m_resStrings.SetModule("IDS_CoverPageParams");
            retval[0, 0] = "ShowCoverPage";
            retval[0, 1] = filter.GetProperty("showCoverPage");
            retval[1, 0] = "CP_RepTitle";
            retval[1, 1] = filter.GetProperty("reportTitle", true);
            retval[7, 0] = "CP_RepTitle2";
            retval[7, 1] = filter.GetProperty("reportTitle", true);
            retval[2, 0] = "CP_RepDescription";
            retval[2, 1] = filter.GetProperty("description");
            retval[9, 0] = "CP_RepTitleText";
            retval[9, 1] = m_resStrings.GetString("CP_RepTitleText");
            retval[10, 0] = "CP_RepDescriptionText";
            retval[10, 1] = m_resStrings.GetString("CP_RepDescriptionText");
            retval[11, 0] = "CP_RepFiltersText";
            retval[11, 1] = m_resStrings.GetString("CP_RepFiltersText");
            retval[12, 0] = "CP_GeneratedOnText";
            retval[12, 1] = m_resStrings.GetString("CP_GeneratedOnText");
            retval[13, 0] = "CP_GeneratedByText";
            retval[13, 1] = m_resStrings.GetString("CP_GeneratedByText");
            retval[14, 0] = "CP_DateTimeText";
            retval[14, 1] = m_resStrings.GetString("CP_DateTimeText");
            retval[15, 0] = "CP_ToText";
            retval[15, 1] = m_resStrings.GetString("CP_ToText");
            retval[16, 0] = "CP_ReportCoverPageText";
            retval[16, 1] = m_resStrings.GetString("CP_ReportCoverPageText");
            retval[17, 0] = "CP_NoFilters";
            retval[17, 1] = m_resStrings.GetString("CP_NoFilters");
            retval[18, 0] = "CP_SomeFilters";
            retval[18, 1] = m_resStrings.GetString("CP_SomeFilters");
            retval[19, 0] = "CP_SignatureText";
            retval[19, 1] = m_resStrings.GetString("CP_SignatureText");
            retval[20, 0] = "CP_SortText";
            retval[20, 1] = m_resStrings.GetString("CP_SortText");

            string hasFilters = "";
            // MoveFirstQuery reports whether the general tab has at least one filter query; only
            // that yes/no is used here, to choose the CP_SomeFilters or CP_NoFilters text for row
            // 3. GetTabGeneralDataParam starts its own walk with MoveFirstQuery, so where the
            // query cursor is left here does not affect it.
            bool retMoveTo = filter.MoveFirstQuery();
            m_resStrings.SetModule("IDS_CoverPageParams");
            if (!retMoveTo) {
                hasFilters = m_resStrings.GetString("CP_NoFilters");
            } else {
                hasFilters = m_resStrings.GetString("CP_SomeFilters");
            }
            retval[3, 0] = "CP_RepFilters";
            retval[3, 1] = hasFilters;

            // Working copies of today's year, month and day; the relative cases below step them
            // back one day at a time by hand.
            int currentYear = DateTime.Now.Year;
            int currentMonth = DateTime.Now.Month;
            int currentDay = DateTime.Now.Day;
            switch (runCondition) {
                // The whole current day, 00:00:00 to 23:59:59. Values are written with
                // DateTime.ToString(), so the text follows the current culture, unlike the SQL
                // bounds, which use en-US.
                case "ESEC3_Today":
                    DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);
                    
                    retval[4, 0] = "CP_DateFrom";
                    retval[4, 1] = dateFrom.ToString();
                    retval[5, 0] = "CP_DateTo";
                    retval[5, 1] = dateTo.ToString();
                    break;

                case "ESEC3_Yesterday":
                    // Steps back one day: on day 1 of month 1 it goes to month 12, day 31 of the
                    // previous year; on day 1 of any other month it goes to the last day of the
                    // previous month via DaysInMonth, so day 1 of month 3 gives day 28 or 29 of
                    // month 2; otherwise the day just drops by 1.
                    if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                        currentYear = DateTime.Now.Year - 1;
                        currentMonth = 12;
                        currentDay = 31;
                    } else if (DateTime.Now.Day == 1) {
                        currentMonth = DateTime.Now.Month - 1;
                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                    } else {
                        currentDay = DateTime.Now.Day - 1;
                    }

                    DateTime dateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    DateTime dateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                    retval[4, 0] = "CP_DateFrom";
                    retval[4, 1] = dateFrom1.ToString();
                    retval[5, 0] = "CP_DateTo";
                    retval[5, 1] = dateTo1.ToString();
                    break;

                case "ESEC3_Last7Days":
                    // Six single-day steps back from today, so the range covers seven calendar
                    // days including today. Example in a non-leap year from day 3 of month 3: 2,
                    // 1, then month 2 day 28, 27, 26, 25; the range runs from month 2 day 25 at
                    // 00:00:00 to today at 23:59:59.
                    for (int i = 1; i < 7; i++) {
                        // Each step applies the Yesterday rules to the running values, so a walk
                        // can cross a month boundary mid-loop; the year is reset from
                        // DateTime.Now, which holds because month 1 day 1 is reached at most once
                        // in so few steps.
                        if (currentDay == 1 && currentMonth == 1) {
                            currentYear = DateTime.Now.Year - 1;
                            currentMonth = 12;
                            currentDay = 31;
                        } else if (currentDay == 1) {
                            currentMonth = currentMonth - 1;
                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                        } else {
                            currentDay--;
                        }
                    }
                    DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    // The end is built from DateTime.Now rather than from the stepped values, so
                    // it is always 23:59:59 today.
                    DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                    retval[4, 0] = "CP_DateFrom";
                    retval[4, 1] = fromDate.ToString();
                    retval[5, 0] = "CP_DateTo";
                    retval[5, 1] = toDate.ToString();
                    break;

                case "ESEC3_Last30Days":
                    // 29 steps back, so 30 calendar days including today. Example from day 15 of
                    // month 4: 14 steps reach day 1, the 15th goes to month 3 day 31, and 14 more
                    // end at month 3 day 17, giving 15 days in each month.
                    for (int i = 1; i < 30; i++) {
                        if (currentDay == 1 && currentMonth == 1) {
                            currentYear = DateTime.Now.Year - 1;
                            currentMonth = 12;
                            currentDay = 31;
                        } else if (currentDay == 1) {
                            currentMonth = currentMonth - 1;
                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                        } else {
                            currentDay--;
                        }
                    }
                    DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                    retval[4, 0] = "CP_DateFrom";
                    retval[4, 1] = fromDate1.ToString();
                    retval[5, 0] = "CP_DateTo";
                    retval[5, 1] = toDate1.ToString();
                    break;

                // The period comes from the filter's tabPeriod. selectedType chooses relative (0),
                // a single day (1), a calendar month (2) or a free range (3); any other integer
                // leaves rows 4 and 5 null. A selectedType or relativeVal that fails to parse
                // aborts with null, while bad date values only fall back to defaults.
                case "CustomDate": case "Custom":
                    filter.SelectTab("tabPeriod");
                    int selectedType = 0;
                    try {
                        // Convert.ToInt32 throws on empty or non-numeric text; the catch returns
                        // null for the whole table, so callers must handle a null result.
                        selectedType = Convert.ToInt32(filter.GetProperty("selectedType", true));
                    } catch (Exception) {
                        return null;
                    }
                    switch (selectedType) {
                        // Relative periods: relativeVal 0 to 3 give the same ranges as
                        // ESEC3_Today, ESEC3_Yesterday, ESEC3_Last7Days and ESEC3_Last30Days.
                        case 0:
                            currentYear = DateTime.Now.Year;
                            currentMonth = DateTime.Now.Month;
                            currentDay = DateTime.Now.Day;

                            int relativeVal = 0;
                            try {
                                // A parse failure returns null just as for selectedType; a parsed
                                // value outside 0 to 3 matches no case and leaves the date rows
                                // null.
                                relativeVal = int.Parse(filter.GetProperty("relativeVal", true));
                            } catch (Exception) {
                                return null;
                            }

                            switch (relativeVal) {
                                case 0:
                                    DateTime relDateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relDateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                    retval[4, 0] = "CP_DateFrom";
                                    retval[4, 1] = relDateFrom.ToString();
                                    retval[5, 0] = "CP_DateTo";
                                    retval[5, 1] = relDateTo.ToString();
                                    break;

                                case 1:
                                    // Tests DateTime.Now directly; the working values were just
                                    // reset to today, so both forms give the same result.
                                    if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (DateTime.Now.Day == 1) {
                                        currentMonth = DateTime.Now.Month - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay = DateTime.Now.Day - 1;
                                    }

                                    DateTime relDateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relDateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                    retval[4, 0] = "CP_DateFrom";
                                    retval[4, 1] = relDateFrom1.ToString();
                                    retval[5, 0] = "CP_DateTo";
                                    retval[5, 1] = relDateTo1.ToString();
                                    break;

                                case 2:
                                    // Same six-step walk as ESEC3_Last7Days. Example crossing a
                                    // year from month 1 day 4: 3, 2, 1, then month 12 day 31 of
                                    // the previous year, 30, 29, so the range starts at month 12
                                    // day 29.
                                    for (int i = 1; i < 7; i++) {
                                        if (currentDay == 1 && currentMonth == 1) {
                                            currentYear = DateTime.Now.Year - 1;
                                            currentMonth = 12;
                                            currentDay = 31;
                                        } else if (currentDay == 1) {
                                            currentMonth = currentMonth - 1;
                                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                        } else {
                                            currentDay--;
                                        }
                                    }
                                    DateTime relFromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relToDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                                    retval[4, 0] = "CP_DateFrom";
                                    retval[4, 1] = relFromDate.ToString();
                                    retval[5, 0] = "CP_DateTo";
                                    retval[5, 1] = relToDate.ToString();
                                    break;

                                case 3:
                                    // Same 29-step walk as ESEC3_Last30Days. In a leap year from
                                    // month 3 day 10: 9 steps reach day 1, the 10th goes to month
                                    // 2 day 29, and 19 more end at month 2 day 10.
                                    for (int i = 1; i < 30; i++) {
                                        if (currentDay == 1 && currentMonth == 1) {
                                            currentYear = DateTime.Now.Year - 1;
                                            currentMonth = 12;
                                            currentDay = 31;
                                        } else if (currentDay == 1) {
                                            currentMonth = currentMonth - 1;
                                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                        } else {
                                            currentDay--;
                                        }
                                    }
                                    DateTime relFromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relToDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                                    retval[4, 0] = "CP_DateFrom";
                                    retval[4, 1] = relFromDate1.ToString();
                                    retval[5, 0] = "CP_DateTo";
                                    retval[5, 1] = relToDate1.ToString();
                                    break;
                            }
                            break;
                        case 1:
                            DateTime tempDateFrom;
                            DateTime tempDateTo;
                            try {
                                // dayDate holds an OLE Automation day number as text; it is parsed
                                // with en-US rules, turned into a DateTime by FromOADate and cut
                                // to midnight by .Date, so 45000.75 becomes that day at 00:00:00.
                                // The end adds 86399 seconds, 24 hours minus one second, giving
                                // 23:59:59 of the same day.
                                tempDateFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date;
                                tempDateTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date.AddSeconds(86399);
                            } catch (Exception) {
                                GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                                tempDateFrom = DateTime.Now.Date;
                                tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                            }

                            retval[4, 0] = "CP_DateFrom";
                            retval[4, 1] = tempDateFrom.ToString();
                            retval[5, 0] = "CP_DateTo";
                            retval[5, 1] = tempDateTo.ToString();
                            break;
                        case 2:
                            DateTime tempDateRangeFrom;
                            DateTime tempDateRangeTo;
                            try {
                                currentYear = int.Parse(filter.GetProperty("monthYear", true));
                                // The month text is taken as zero-based, hence the + 1: '0' is
                                // month 1 and '11' is month 12. Example in a leap year: monthMonth
                                // '1' gives month 2 from day 1 at 00:00:00 to day 29 at 23:59:59.
                                // A month outside 0 to 11 makes the DateTime constructor throw and
                                // lands in the fallback.
                                currentMonth = int.Parse(filter.GetProperty("monthMonth", true)) + 1;
                                tempDateRangeFrom = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                                tempDateRangeTo = new DateTime(currentYear, currentMonth, DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                            } catch(Exception) {
                                // Falls back to today from 00:00:00 to 23:59:59, the same default
                                // as the single-day case.
                                GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                                tempDateRangeFrom = DateTime.Now.Date;
                                tempDateRangeTo = DateTime.Now.Date.AddSeconds(86399);
                            }

                            retval[4, 0] = "CP_DateFrom";
                            retval[4, 1] = tempDateRangeFrom.ToString();

                            retval[5, 0] = "CP_DateTo";
                            retval[5, 1] = tempDateRangeTo.ToString();
                            break;
                        case 3:
                            DateTime tempRangeFrom;
                            DateTime tempRangeTo;
                            try {
                                // Unlike the single-day case the times of day are kept, so a range
                                // can start and end mid-day; the two values are used in the order
                                // given.
                                tempRangeFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
                                tempRangeTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
                            } catch(Exception) {
                                // On failure both ends become the same instant, DateTime.Now, an
                                // empty range.
                                GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                                tempRangeFrom = DateTime.Now;
                                tempRangeTo = DateTime.Now;
                            }

                            retval[4, 0] = "CP_DateFrom";
                            retval[4, 1] = tempRangeFrom.ToString();

                            retval[5, 0] = "CP_DateTo";
                            retval[5, 1] = tempRangeTo.ToString();
                            break;
                    }
                    break;
            }
            retval[6, 0] = "CP_GeneratedBy";
            // Account name of the user running the current process.
            retval[6, 1] = System.Environment.UserName;

            // Reselects tabGeneral, which the Custom branches switched away from, before the sort
            // settings are read.
            filter.SelectTab("tabGeneral");
            string scText = "";
            string sortFields = filter.GetProperty("sortFields", true);
            // An empty list or the word disabled means no sort; the row then holds the literal N/A
            // with no direction appended.
            if (sortFields == "" || sortFields == "disabled") {
                scText = "N/A";
            } else {
                // The direction text comes from the parent tool's module, even when the extra
                // parameters above came from the queryId module.
                m_resStrings.SetModule("IDS_" + filter.GetParentProperty("toolId"));
                string descSort = m_resStrings.GetString("IDS_sortDirection");
                int iSortSelected = 0;

                try {
                    // A missing or non-numeric sortSelected is logged and index 0, the first
                    // field, is used.
                    iSortSelected = Int32.Parse(filter.GetProperty("sortSelected", true));
                } catch (Exception e) {
                    GFILog.LogEntry(GFILogType.errorLog, e.ToString());
                }

                // Picks the field at position iSortSelected: sortFields 'computer,user,date' with
                // sortSelected '2' gives 'date'. An index past the end leaves sortProperty empty,
                // which falls to the default branch.
                string[] sortFieldsArray = sortFields.Split(",".ToCharArray());
                int sortIndex = 0;
                string sortProperty = "";
                foreach (string sortField in sortFieldsArray) {
                    if (sortIndex == iSortSelected) {
                        sortProperty = sortField; //gets database sort text
                        break;
                    }
                    sortIndex++;
                }

                // Maps each sort key to a label from IDS_SortStrings. GetSortConditionParam maps
                // the same keys to columns and also handles device_descr, which lands in the
                // default branch here.
                m_resStrings.SetModule("IDS_SortStrings");
                switch (sortProperty) {
                    case "computer":
                        scText += m_resStrings.GetString("CP_Computer");
                        break;
                    case "user":
                        scText += m_resStrings.GetString("CP_User");
                        break;
                    case "date":
                        scText += m_resStrings.GetString("CP_Date");
                        break;
                    case "event_type":
                        scText += m_resStrings.GetString("CP_EventType");
                        break;
                    case "device_class":
                        scText += m_resStrings.GetString("CP_DeviceClass");
                        break;
                    case "device_category":
                        scText += m_resStrings.GetString("CP_DeviceCategory");
                        break;
                    case "conn_port":
                        scText += m_resStrings.GetString("CP_ConnectionPort");
                        break;
                    case "application":
                        scText += m_resStrings.GetString("CP_Application");
                        break;
                    case "device_path":
                        scText += m_resStrings.GetString("CP_DevicePath");
                        break;
                    case "real_file_type":
                        scText += m_resStrings.GetString("CP_RealFileType");
                        break;
                    default:
                        // Unknown or empty key: the CP_NA resource text is used and the key is
                        // logged.
                        scText = m_resStrings.GetString("CP_NA");
                        GFILog.LogEntry(GFILogType.errorLog, "Found unknown sort condition: " + sortProperty);
                        break;
                }

                // Only the literal N/A skips the suffix; the CP_NA text from the default branch is
                // compared as GetString returned it, so the direction is appended to it unless it
                // reads exactly N/A. A label L with direction text D gives 'L, D'.
                if (scText != "N/A") {
                    scText = scText + ", " + descSort;
                }
            }
            retval[8, 0] = "CP_Sort";
            retval[8, 1] = scText;
            // The table may hold nulls in rows 4 and 5; every other row is set whenever the method
            // does not return null.
            return retval;
        }
        
        /// <summary>
        /// Schedule-run version of the cover-page table with the same row layout as the filter
        /// overload. Strings come from a ResStrings built here from PluginConfig mainPluginESEC4Id
        /// instead of the m_resStrings field. The period is read from the schedule when parentID
        /// starts with repPlugIn, otherwise from the filter's tabPeriod; the selected type alone
        /// decides the range.
        /// </summary>
        public string[,] GetParametersValues(ScheduleSettings schedSettings, string runCondition, Filter filter) {
            CultureInfo culture = new CultureInfo("en-US", false);
            // parentID decides two things below: a filter prefix takes the module id from the
            // filter, and a repPlugIn prefix takes the period from the schedule.
            string parentId = schedSettings.GetProperty("parentID");
            PluginConfig pc = new PluginConfig("mainPluginESEC4Id");
            // A fresh config and string table per call, so SetModule calls here never change the
            // module selected in m_resStrings.
            ResStrings resString = new ResStrings(pc.ModuleStringsFile);
            
            string pId = parentId;
            // For a filter-based schedule the module is the filter's queryId; otherwise parentId
            // itself names the module. This read comes before any SelectTab in this method, so it
            // uses whatever tab the filter has selected on entry.
            if (parentId.StartsWith("filter")) {
                pId = filter.GetProperty("queryId");
            }
            resString.SetModule("IDS_" + pId);
            string parameterNames = resString.GetString("IDS_paramNames");

            string[] extraGeneralTabParams = parameterNames.Split(';');
            // Same layout as the filter overload: 21 fixed rows plus one per ';'-separated name,
            // and always at least one extra row.
            string[,] retval = new string[21 + extraGeneralTabParams.Length, 2];
            for (int i = 0; i < extraGeneralTabParams.Length; i++) {
                int j = i + 1;
                retval[i + 21, 0] = extraGeneralTabParams[i];
                retval[i + 21, 1] = resString.GetString("IDS_param[" + j + "]");
            }
            filter.SelectTab("tabGeneral");
            resString.SetModule("IDS_CoverPageParams");
            retval[0, 0] = "ShowCoverPage";
            retval[0, 1] = filter.GetProperty("showCoverPage");
            retval[1, 0] = "CP_RepTitle";
            retval[1, 1] = filter.GetProperty("reportTitle", true);
            retval[7, 0] = "CP_RepTitle2";
            retval[7, 1] = filter.GetProperty("reportTitle",true);
            retval[2, 0] = "CP_RepDescription";
            retval[2, 1] = filter.GetProperty("description");
            retval[9, 0] = "CP_RepTitleText";
            retval[9, 1] = resString.GetString("CP_RepTitleText");
            retval[10, 0] = "CP_RepDescriptionText";
            retval[10, 1] = resString.GetString("CP_RepDescriptionText");
            retval[11, 0] = "CP_RepFiltersText";
            retval[11, 1] = resString.GetString("CP_RepFiltersText");
            retval[12, 0] = "CP_GeneratedOnText";
            retval[12, 1] = resString.GetString("CP_GeneratedOnText");
            retval[13, 0] = "CP_GeneratedByText";
            retval[13, 1] = resString.GetString("CP_GeneratedByText");
            retval[14, 0] = "CP_DateTimeText";
            retval[14, 1] = resString.GetString("CP_DateTimeText");
            retval[15, 0] = "CP_ToText";
            retval[15, 1] = resString.GetString("CP_ToText");
            retval[16, 0] = "CP_ReportCoverPageText";
            retval[16, 1] = resString.GetString("CP_ReportCoverPageText");
            retval[17, 0] = "CP_NoFilters";
            retval[17, 1] = resString.GetString("CP_NoFilters");
            retval[18, 0] = "CP_SomeFilters";
            retval[18, 1] = resString.GetString("CP_SomeFilters");
            retval[19, 0] = "CP_SignatureText";
            retval[19, 1] = resString.GetString("CP_SignatureText");
            retval[20, 0] = "CP_SortText";
            retval[20, 1] = resString.GetString("CP_SortText");

            // MoveFirstQuery here decides between the CP_SomeFilters and CP_NoFilters texts for
            // row 3.
            filter.SelectTab("tabGeneral");
            string hasFilters = "";
            bool retMoveTo = filter.MoveFirstQuery();
            resString.SetModule("IDS_CoverPageParams");
            if (!retMoveTo) {
                hasFilters = resString.GetString("CP_NoFilters");
            } else {
                hasFilters = resString.GetString("CP_SomeFilters");
            }
            retval[3, 0] = "CP_RepFilters";
            retval[3, 1] = hasFilters;

            int currentYear = DateTime.Now.Year;
            int currentMonth = DateTime.Now.Month;
            int currentDay = DateTime.Now.Day;

            // tab period
            if (parentId.StartsWith("repPlugIn")) {
                // Moves the schedule's working node to tabPeriod so that selectedType, relativeVal
                // and the date values below are read from it.
                if (schedSettings != null)
                    schedSettings.SetScheduledWorkingNode("tabPeriod");
                int selectedType = 0;
                try {
                    // Schedule properties are read without the second argument the filter reads
                    // pass. A failed conversion returns null for the whole table, as in the filter
                    // overload.
                    selectedType = Convert.ToInt32(schedSettings.GetProperty("selectedType"));
                } catch (Exception) {
                    return null;
                }
                // Cases match the filter overload's Custom branch: 0 relative, 1 one day, 2 one
                // month, 3 a free range.
                switch (selectedType) {
                    case 0:
                        currentYear = DateTime.Now.Year;
                        currentMonth = DateTime.Now.Month;
                        currentDay = DateTime.Now.Day;

                        int relativeVal = 0;
                        try {
                            relativeVal = int.Parse(schedSettings.GetProperty("relativeVal"));
                        } catch (Exception) {
                            return null;
                        }
                        switch (relativeVal) {
                            case 0:
                                DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);
                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = dateFrom.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = dateTo.ToString();
                                break;

                            case 1:
                                // Example of the month step: day 1 of month 5 gives month 4 day 30
                                // via DaysInMonth.
                                if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                                    currentYear = DateTime.Now.Year - 1;
                                    currentMonth = 12;
                                    currentDay = 31;
                                } else if (DateTime.Now.Day == 1) {
                                    currentMonth = DateTime.Now.Month - 1;
                                    currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                } else {
                                    currentDay = DateTime.Now.Day - 1;
                                }

                                DateTime dateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = dateFrom1.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = dateTo1.ToString();
                                break;

                            case 2:
                                // Seven days ending today; from day 7 of any month the walk stops
                                // at day 1 of that month without crossing a boundary.
                                for (int i = 1; i < 7; i++) {
                                    if (currentDay == 1 && currentMonth == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (currentDay == 1) {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = fromDate.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = toDate.ToString();
                                break;

                            case 3:
                                // Thirty days ending today; from day 30 of a month the walk stops
                                // at day 1 of that month.
                                for (int i = 1; i < 30; i++) {
                                    if (currentDay == 1 && currentMonth == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (currentDay == 1) {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = fromDate1.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = toDate1.ToString();
                                break;
                        }
                        break;
                    case 1:
                        DateTime tempDateFrom;
                        DateTime tempDateTo;
                        try {
                            // Both bounds come from one dayDate value: that day's midnight, and
                            // that midnight plus 86399 seconds.
                            tempDateFrom = DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("dayDate"), culture)).Date;
                            tempDateTo = DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("dayDate"), culture)).Date.AddSeconds(86399);
                        } catch (Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempDateFrom = DateTime.Now.Date;
                            tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempDateFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempDateTo.ToString();
                        break;

                    case 2:
                        DateTime tempDateRangeFrom;
                        DateTime tempDateRangeTo;
                        try {
                            // Example: monthMonth '11' selects month 12, so the range ends on day
                            // 31 at 23:59:59.
                            currentYear = int.Parse(schedSettings.GetProperty("monthYear"));
                            currentMonth = int.Parse(schedSettings.GetProperty("monthMonth")) + 1;
                            tempDateRangeFrom = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                            tempDateRangeTo = new DateTime(currentYear, currentMonth, DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                        } catch(Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempDateRangeFrom = DateTime.Now.Date;
                            tempDateRangeTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempDateRangeFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempDateRangeTo.ToString();
                        break;

                    case 3:
                        DateTime tempRangeFrom;
                        DateTime tempRangeTo;
                        try {
                            // rangeFirst and rangeLast keep their time of day; if either fails to
                            // parse, both fall back to the current instant.
                            tempRangeFrom = DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("rangeFirst"), culture));
                            tempRangeTo = DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("rangeLast"), culture));
                        } catch(Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempRangeFrom = DateTime.Now;
                            tempRangeTo = DateTime.Now;
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempRangeFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempRangeTo.ToString();
                        break;
                }
            } else {
                // Any other parentID reads the period from the filter, as the filter overload's
                // Custom branch does.
                filter.SelectTab("tabPeriod");
                int selectedType = 0;
                try {
                    selectedType = Convert.ToInt32(filter.GetProperty("selectedType", true));
                } catch (Exception) {
                    return null;
                }

                switch (selectedType) {
                    case 0:
                        currentYear = DateTime.Now.Year;
                        currentMonth = DateTime.Now.Month;
                        currentDay = DateTime.Now.Day;

                        int relativeVal = 0;
                        try {
                            relativeVal = int.Parse(filter.GetProperty("relativeVal", true));
                        } catch (Exception) {
                            return null;
                        }
                        switch (relativeVal) {
                            case 0:
                                DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = dateFrom.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = dateTo.ToString();
                                break;

                            case 1:
                                // The month 1 day 1 test must come first: on that day the next
                                // branch would ask DaysInMonth for month 0, which throws.
                                if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                                    currentYear = DateTime.Now.Year - 1;
                                    currentMonth = 12;
                                    currentDay = 31;
                                } else if (DateTime.Now.Day == 1) {
                                    currentMonth = DateTime.Now.Month - 1;
                                    currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                } else {
                                    currentDay = DateTime.Now.Day - 1;
                                }

                                DateTime dateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = dateFrom1.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = dateTo1.ToString();
                                break;

                            case 2:
                                // The loop tests the running values rather than DateTime.Now, so
                                // repeated steps can cross a month boundary and then keep counting
                                // down in the earlier month.
                                for (int i = 1; i < 7; i++) {
                                    if (currentDay == 1 && currentMonth == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (currentDay == 1) {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = fromDate.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = toDate.ToString();
                                break;

                            case 3:
                                // Example from month 1 day 15: 14 steps reach day 1, the next goes
                                // to month 12 day 31 of the previous year, and 14 more end at day
                                // 17.
                                for (int i = 1; i < 30; i++) {
                                    if (currentDay == 1 && currentMonth == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (currentDay == 1) {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                                retval[4, 0] = "CP_DateFrom";
                                retval[4, 1] = fromDate1.ToString();
                                retval[5, 0] = "CP_DateTo";
                                retval[5, 1] = toDate1.ToString();
                                break;
                        }
                        break;

                    case 1:
                        DateTime tempDateFrom;
                        DateTime tempDateTo;
                        try {
                            tempDateFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date;
                            tempDateTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date.AddSeconds(86399);
                        } catch (Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempDateFrom = DateTime.Now.Date;
                            tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempDateFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempDateTo.ToString();
                        break;

                    case 2:
                        DateTime tempDateRangeFrom;
                        DateTime tempDateRangeTo;
                        try {
                            // int.Parse uses the current culture here; plain digit strings parse
                            // the same on any machine, and a failure or out-of-range month logs
                            // and falls back to the whole of today.
                            currentYear = int.Parse(filter.GetProperty("monthYear", true));
                            currentMonth = int.Parse(filter.GetProperty("monthMonth", true)) + 1;
                            tempDateRangeFrom = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                            tempDateRangeTo = new DateTime(currentYear, currentMonth, DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                        } catch(Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempDateRangeFrom = DateTime.Now.Date;
                            tempDateRangeTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempDateRangeFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempDateRangeTo.ToString();
                        break;

                    case 3:
                        DateTime tempRangeFrom;
                        DateTime tempRangeTo;
                        try {
                            // FromOADate throws for values outside its supported range; that error
                            // is caught together with the parse errors.
                            tempRangeFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
                            tempRangeTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
                        } catch(Exception) {
                            GFILog.LogEntry(GFILogType.errorLog, "Unable to convert from OADate, using default values.");
                            tempRangeFrom = DateTime.Now;
                            tempRangeTo = DateTime.Now;
                        }

                        retval[4, 0] = "CP_DateFrom";
                        retval[4, 1] = tempRangeFrom.ToString();
                        retval[5, 0] = "CP_DateTo";
                        retval[5, 1] = tempRangeTo.ToString();
                        break;
                }
            }
            retval[6, 0] = "CP_GeneratedBy";
            retval[6, 1] = System.Environment.UserName;

            // Back to tabGeneral for the sort settings, since the else branch above switched the
            // filter to tabPeriod.
            filter.SelectTab("tabGeneral");
            string scText = "";
            string sortFields = filter.GetProperty("sortFields", true);
            if (sortFields == "" || sortFields == "disabled") {
                scText = "N/A";
            } else {
                // The direction text comes from module IDS_ + pId, the same module as the extra
                // parameters, whereas the filter overload uses the parent toolId.
                resString.SetModule("IDS_" + pId);
                string descSort = resString.GetString("IDS_sortDirection");
                int iSortSelected = 0;

                try {
                    iSortSelected = Int32.Parse(filter.GetProperty("sortSelected", true));
                } catch (Exception e) {
                    GFILog.LogEntry(GFILogType.errorLog, e.ToString());
                }

                // Index lookup as in the filter overload: sortFields 'user' with sortSelected '1'
                // finds nothing and ends in the CP_NA branch.
                string[] sortFieldsArray = sortFields.Split(",".ToCharArray());
                int sortIndex = 0;
                string sortProperty = "";
                foreach (string sortField in sortFieldsArray) {
                    if (sortIndex == iSortSelected) {
                        sortProperty = sortField; //gets database sort text
                        break;
                    }
                    sortIndex++;
                }

                resString.SetModule("IDS_SortStrings");
                switch (sortProperty) {
                    case "computer":
                        scText += resString.GetString("CP_Computer");
                        break;
                    case "user":
                        scText += resString.GetString("CP_User");
                        break;
                    case "date":
                        scText += resString.GetString("CP_Date");
                        break;
                    case "event_type":
                        scText += resString.GetString("CP_EventType");
                        break;
                    case "device_class":
                        scText += resString.GetString("CP_DeviceClass");
                        break;
                    case "device_category":
                        scText += resString.GetString("CP_DeviceCategory");
                        break;
                    case "conn_port":
                        scText += resString.GetString("CP_ConnectionPort");
                        break;
                    case "application":
                        scText += resString.GetString("CP_Application");
                        break;
                    case "device_path":
                        scText += resString.GetString("CP_DevicePath");
                        break;
                    case "real_file_type":
                        scText += resString.GetString("CP_RealFileType");
                        break;
                    default:
                        // Appends to the empty string, so the result is just the CP_NA text.
                        scText += resString.GetString("CP_NA");
                        GFILog.LogEntry(GFILogType.errorLog, "Found unknown sort condition: " + sortProperty);
                        break;
                }

                if (scText != "N/A") {
                    scText = scText + ", " + descSort;
                }
            }
            retval[8, 0] = "CP_Sort";
            retval[8, 1] = scText;
            return retval;
        }
        
        /// <summary>
        /// Builds the query pieces for an interactive run: [0] the WHERE conditions joined with
        /// AND, or null when both parts are empty; [1] the ORDER BY clause or null; [2] the
        /// working-hours condition or an empty string. Any exception inside, including a missing
        /// XML setting node, is logged and turns the whole result into null.
        /// </summary>
        public string[] GetDataParam( AppPlugIn p_appPlugIn, Filter filter )
        {
            try
            {
                string[] strWhere = new string[2];
                // Forces the CustomDate/Custom branch of GetTabPeriodDataParam, so the period
                // always comes from the filter's tabPeriod settings.
                const string sRunCondition = "Custom";
                p_appPlugIn.GetDatabaseType();

                // tab general
                strWhere[0] = GetTabGeneralDataParam(sRunCondition, filter, m_plugin.FilterQueriesFile);

                strWhere[1] = GetTabPeriodDataParam(sRunCondition, filter);

                // combine where with AND operator
                string[] retData = new string[3];
                // Joins the non-empty parts with AND, skipping null or empty ones so no dangling
                // AND appears: parts 'G' and 'P' give 'G AND P', '' and 'P' give 'P', and two
                // empty parts leave retData[0] null.
                for (int i = 0; i < strWhere.Length; i++)
                {
                    if (retData[0] != null)
                    {
                        if (strWhere[i] != null && strWhere[i].Length > 0)
                        {
                            retData[0] += " AND " + strWhere[i];
                        }
                    }
                    else
                    {
                        if (strWhere[i] != null && strWhere[i].Length > 0)
                            retData[0] = strWhere[i];
                    }
                }
                // The sort and working-hours parts are kept in their own slots rather than being
                // ANDed into the WHERE text.
                retData[1] = GetSortConditionParam(filter);
                retData[2] = GetTabPeriodWorkingHoursDataParam(sRunCondition, filter);
                return retData;
            }
            catch (Exception e)
            {
                GFILog.LogEntry(GFILogType.errorLog, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Schedule-run version of GetDataParam with the same three-slot result and the same null
        /// on any exception. The general-tab conditions and the sort always come from the filter;
        /// the period and working-hours parts follow the schedule's parentID, with repPlugIn
        /// parents read from the schedule and others from the filter.
        /// </summary>
        public string[] GetDataParam(AppPlugIn p_appPlugIn, ScheduleSettings schedSettings, string sConnectionString, string sDatabaseType, Filter filter)
        {
            try
            {
                GFILog.LogEntry(GFILogType.debugLog, "m_plugin.PluginDataFile=" + m_plugin.PluginDataFile);
                string[] strWhere = new string[3];
                strWhere[0] = GetTabGeneralDataParam(schedSettings, m_plugin.FilterQueriesFile, filter);
                GFILog.LogEntry(GFILogType.debugLog, "Tab general data params=" + strWhere[0]);
                // Must run before GetTabPeriodWorkingHoursDataParam: for repPlugIn parents it
                // moves the schedule's working node to tabPeriod, and the working-hours method
                // reads workHours without setting that node itself.
                strWhere[1] = GetTabPeriodDataParam(schedSettings, sDatabaseType, filter);
                GFILog.LogEntry(GFILogType.debugLog, "Tab general data params=" + strWhere[1]);

                // combine where with AND operator
                string[] retData = new string[3];
                for (int i = 0; i < strWhere.Length; i++)
                {
                    if (retData[0] != null)
                    {
                        if (strWhere[i] != null && strWhere[i].Length > 0)
                        {
                            retData[0] += " AND " + strWhere[i];
                        }
                    }
                    else
                    {
                        if (strWhere[i] != null && strWhere[i].Length > 0)
                            retData[0] = strWhere[i];
                    }
                }
                // Sorting always comes from the filter's general tab, even for schedule runs.
                retData[1] = GetSortConditionParam(filter);
                retData[2] = GetTabPeriodWorkingHoursDataParam(schedSettings, sDatabaseType, filter); 

                return retData;
            }
            catch (Exception e)
            {
                GFILog.LogEntry(GFILogType.errorLog, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Nothing is persisted; the filter is left as it is.
        /// </summary>
        public void SaveData(Filter p_filter)
        {

        }

        /// <summary>
        /// Always reports the data as valid, whatever Silent is.
        /// </summary>
        public bool ValidateData(bool Silent)
        {
            return true;
        }

        public void LoadData(AppPlugIn p_appPlugIn, reporterCRMI.Filter p_filter)
        {
            // not needed in reporter plugin
        }

        public void ProcessMessage(string p_strMessage, params object[] list)
        {
            // not needed in this class
        }
       
        /// <summary>
        /// Turns one filter query into a SQL condition by filling the TestSQL template of the
        /// matching query and condition in the filter-query definitions. Returns null when the
        /// query name or the condition name is not found, which callers treat as skip this query.
        /// Result shape: operator, the outer '(', any '( ' prefixes, the template with $value
        /// replaced, ')' and any ' )' suffixes.
        /// </summary>
        private static string FormatQueryString(string p_strQuery, string p_strCondition,
            string p_strValue, string p_strOperator, FilterQuery p_filterQuery, int leftBrackets, int rightBrackets)
        {
            // Both moves must succeed before GetConditionProperty, which reads from the current
            // query and condition.
            if (!p_filterQuery.MoveToQuery(p_strQuery))
                return null;

            if (!p_filterQuery.MoveToCondition(p_strCondition))
                return null;

            // Starts as null; C# concatenation treats null as empty, so the first += yields just
            // the appended text.
            string strReturn = null;

            GFILog.LogEntry(GFILogType.debugLog, "Getting TestSQL for query <{0}> with condition <{1}> on value <{2}>...", p_strQuery, p_strCondition, p_strValue);

            // Left brackets are placed before the template but end up after the operator and the
            // outer '(' added below; a count of 2 puts '( ( ' in front of the template, and zero
            // or negative counts add nothing.
            if (leftBrackets > 0) {
                for(int i = 0; i < leftBrackets; ++i) {
                    strReturn += "( ";
                }
            }

            strReturn += p_filterQuery.GetConditionProperty("TestSQL");

            // A non-empty operator goes first, followed by a space and the outer '('; with no
            // operator only the '(' is added.
            if (p_strOperator != null && p_strOperator.Length > 0)
                strReturn = p_strOperator + " (" + strReturn;
            else
                strReturn = "(" + strReturn;
            // Escapes the value for a quoted LIKE pattern, where a character wrapped in brackets
            // is literal. '[' first becomes a temporary marker so that the ']' replacement does
            // not also hit the ']' inside the '[[]' escape. Trace: 'a[b]' becomes 'a[[*b]', then
            // 'a[[*b[]]', then 'a[[]b[]]'.
            p_strValue = p_strValue.Replace("[", "[[*");
            p_strValue = p_strValue.Replace("]", "[]]");
            p_strValue = p_strValue.Replace("[[*","[[]");
            // Single quotes are doubled for a SQL string literal, so o'k becomes o''k. Then *, %
            // and # are each wrapped in brackets, so 50% becomes 50[%]; the marker's * is already
            // gone by this step, so only the value's own asterisks are wrapped.
            p_strValue = p_strValue.Replace("'","''");
            p_strValue = p_strValue.Replace("*","[*]");
            p_strValue = p_strValue.Replace("%","[%]");
            p_strValue = p_strValue.Replace("#","[#]");

            // Every $value in the template is replaced, so a template may use the value more than
            // once.
            strReturn = strReturn.Replace("$value", p_strValue);
            // Closes the outer '(' and then adds one ' )' per right bracket. Example: operator
            // AND, 1 left bracket, 0 right, template COL = '$value' and value o'k give 'AND (( COL
            // = 'o''k')'; bracket counts only balance across the whole list of queries.
            strReturn += ")";

            if (rightBrackets > 0) {
                for(int i = 0; i < rightBrackets; ++i) {
                    strReturn += " )";
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Walks every filter query on the general tab and joins their formatted conditions, each
        /// preceded by a space. Query definitions are taken from FilterQueriesFile through a new
        /// Framework on each call. Queries whose name or condition is not defined come back null
        /// and are skipped without a log entry.
        /// </summary>
        public static string GetTabGeneralDataParam( string sRunCondition, Filter filter, string FilterQueriesFile)
        {
            string strWhere = "";
            filter.SelectTab("tabGeneral");
            Framework mainFramework = new Framework();
            mainFramework.SetXMLFileName(FilterQueriesFile);
            FilterQuery filterQuery = mainFramework.LNSSFilterQuery;
            int iFilterCount = 0;
            int rBr = 0, lBr = 0;
            // The walk ends when MoveFirstQuery or MoveNextQuery returns false; with no queries
            // the result is the empty string.
            for(bool retData = filter.MoveFirstQuery(); retData; retData = filter.MoveNextQuery())
            {
                string strRealValue = "";
                // The value placed into $value is realValue when hasSampleValue is exactly '1',
                // and otherwise the query property read with a null name.
                if(filter.GetQueryProperty("hasSampleValue") == "1")
                {
                    strRealValue = filter.GetQueryProperty("realValue");
                }
                else
                {
                    strRealValue = filter.GetQueryProperty(null);
                }
                                
                // Blank bracket text counts as 0. lBr and rBr are declared outside the loop, so
                // when a parse throws, the count not yet assigned keeps the previous query's
                // value: a bad lbracket after a query with 2 and 1 keeps both 2 and 1, since
                // rbracket is then not read.
                try {
                    if(filter.GetQueryProperty("lbracket") == "") {
                        lBr = 0;
                    } else {
                        lBr = Int32.Parse(filter.GetQueryProperty("lbracket"));
                    }
                    
                    if(filter.GetQueryProperty("rbracket") == "") {
                        rBr = 0;
                    } else {
                        rBr = Int32.Parse(filter.GetQueryProperty("rbracket"));
                    }
                } catch(Exception e) {
                    GFILog.LogEntry(GFILogType.errorLog, e.ToString());
                }

                string strData = FormatQueryString(filter.GetQueryProperty("name"),
                    filter.GetQueryProperty("stringcondition"),
                    strRealValue,
                    filter.GetQueryProperty("operator"),
                    filterQuery, lBr, rBr);

                // Conditions are joined by a single space only; any AND or OR comes from each
                // query's own operator text.
                if (strData != null && strData.Length > 0)
                {
                    strWhere = strWhere + " " + strData;
                    iFilterCount++;
                }
            }

            // The whole list is wrapped in parentheses only when two or more conditions were
            // added, so ANDing it with the period part keeps the joins grouped: ' (A) OR (B)'
            // becomes '( (A) OR (B))'.
            if (iFilterCount > 1)
                strWhere = "(" + strWhere + ")";
            return strWhere;
        }

        /// <summary>
        /// Schedule-run twin of the public overload with the same walk, bracket handling and
        /// wrapping; everything is read from the filter.
        /// </summary>
        private static string GetTabGeneralDataParam( ScheduleSettings schedSettings, string FilterQueriesFile, Filter filter)
        {
            string strWhere = "";
            filter.SelectTab("tabGeneral");
            Framework mainFramework = new Framework();
            mainFramework.SetXMLFileName(FilterQueriesFile);
            FilterQuery filterQuery = mainFramework.LNSSFilterQuery;
            int iFilterCount = 0;
            int lBr = 0, rBr = 0;
            for(bool retData = filter.MoveFirstQuery(); retData; retData = filter.MoveNextQuery())
            {
                string strRealValue = "";
                if(filter.GetQueryProperty("hasSampleValue") == "1")
                {
                    strRealValue = filter.GetQueryProperty("realValue");
                }
                else
                {
                    strRealValue = filter.GetQueryProperty(null);
                }

                // Int32.Parse accepts surrounding whitespace and a sign, so ' -1' parses, and a
                // negative count simply adds no brackets in FormatQueryString.
                try {
                    if (filter.GetQueryProperty("lbracket") == "") {
                        lBr = 0;
                    } else {
                        lBr = Int32.Parse(filter.GetQueryProperty("lbracket"));
                    }

                    if (filter.GetQueryProperty("rbracket") == "") {
                        rBr = 0;
                    } else {
                        rBr = Int32.Parse(filter.GetQueryProperty("rbracket"));
                    }
                } catch(Exception e) {
                    GFILog.LogEntry(GFILogType.errorLog, e.ToString());
                }
                string strData = FormatQueryString(filter.GetQueryProperty("name"), 
                    filter.GetQueryProperty("stringcondition"), 
                    strRealValue, 
                    filter.GetQueryProperty("operator"), 
                    filterQuery, lBr, rBr);
                
                if (strData != null && strData.Length > 0)
                {
                    strWhere = strWhere + " " + strData;
                    iFilterCount++;
                }
            }

            // A single condition is returned unwrapped, for example ' (A)' as it is.
            if (iFilterCount > 1)
                strWhere = "(" + strWhere + ")";
            return strWhere;
        }

        /// <summary>
        /// Builds the timestamp condition for an interactive run, CAST of
        /// [AGENT_LOGS].[MESSAGE_TIMESTAMP] compared against two OA day numbers minus 2. The range
        /// choice follows the filter overload of GetParametersValues, but selectedType and
        /// relativeVal are compared as text, so unexpected values just match no case and give the
        /// empty string, and date errors fall back without any log entry.
        /// </summary>
        public static string GetTabPeriodDataParam(string sRunCondition, Filter filter)
        {
            string retVal = "";
            CultureInfo culture = new CultureInfo("en-US", false);
            // Group size 9 keeps the 'N' format from inserting commas into five-digit day numbers,
            // and 7 decimals match DECIMAL(20,7): 45000.5 prints as 45000.5000000 instead of the
            // usual 45,000.50.
            culture.NumberFormat.NumberGroupSizes = new[] { 9 };
            culture.NumberFormat.NumberDecimalDigits = 7;
            
            if(filter != null)
                filter.SelectTab("tabPeriod");
            int currentYear = DateTime.Now.Year;
            int currentMonth = DateTime.Now.Month;
            int currentDay = DateTime.Now.Day;

            switch (sRunCondition)
            {
                case "ESEC3_Today":
                    // The en-US calendar is the Gregorian calendar, so this builds the same value
                    // as the plain constructor used in the other cases.
                    DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0, 0, culture.Calendar);
                    DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59, 0, culture.Calendar);

                    // ToOADate gives days with the time of day as a fraction; 23:59:59 adds
                    // 86399/86400, printed as 0.9999884. Both bounds get the same minus 2, so a
                    // change to that offset has to be made in every branch and for both bounds.
                    double fromCurOA = dateFrom.ToOADate() - 2;
                    string strCurDateFromOA = fromCurOA.ToString("N", culture);
                    double toCurOA = dateTo.ToOADate() - 2;
                    string strCurDateToOA = toCurOA.ToString("N", culture);

                    // The column is cast to DECIMAL(20,7) so it compares numerically with the
                    // printed day numbers, which are inlined as text.
                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strCurDateFromOA +
                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strCurDateToOA;
                    break;

                // Yesterday's bounds run from midnight to 23:59:59 of the previous day, with the
                // same roll-back rules as in GetParametersValues.
                case "ESEC3_Yesterday":
                    if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                        currentYear = DateTime.Now.Year-1;
                        currentMonth = 12;
                        currentDay = 31;
                    } else if (DateTime.Now.Day == 1) {
                        currentMonth = DateTime.Now.Month - 1;
                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                    } else {
                        currentDay = DateTime.Now.Day - 1;
                    }

                    DateTime dateFrom1 = new DateTime(currentYear,currentMonth,currentDay,0,0,0);
                    DateTime dateTo1 = new DateTime(currentYear,currentMonth,currentDay,23,59,59);

                    double fromOA = dateFrom1.ToOADate() - 2;
                    string strDateFromOA = fromOA.ToString("N", culture);
                    double toOA = dateTo1.ToOADate() - 2;
                    string strDateToOA = toOA.ToString("N", culture);

                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strDateFromOA +
                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7))<= " + strDateToOA;
                    break;

                case "ESEC3_Last7Days":
                    // Six steps back; the printed bounds differ by 6.9999884 in day numbers, from
                    // midnight six days ago to the last second of today.
                    for (int i = 1; i < 7; i++) {
                        if (currentDay == 1 && currentMonth == 1) {
                            currentYear = DateTime.Now.Year-1;
                            currentMonth = 12;
                            currentDay = 31;
                        } else if (currentDay == 1) {
                            currentMonth = currentMonth - 1;
                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                        } else {
                            currentDay --;
                        }
                    }
                    DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                    double fromOA1 = fromDate.ToOADate() - 2;
                    string strFromOA = fromOA1.ToString("N", culture);
                    
                    double toOA1 = toDate.ToOADate() - 2;
                    string strToOA = toOA1.ToString("N", culture);

                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA + 
                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA;
                    break;

                case "ESEC3_Last30Days":
                    // 29 steps back; the printed bounds differ by 29.9999884 in day numbers.
                    for (int i = 1; i < 30; i++) {
                        if (currentDay == 1 && currentMonth == 1) {
                            currentYear = DateTime.Now.Year - 1;
                            currentMonth = 12;
                            currentDay = 31;
                        } else if (currentDay == 1) {
                            currentMonth = currentMonth - 1;
                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                        } else {
                            currentDay--;
                        }
                    }
                    DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                    DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                    double fromOA2 = fromDate1.ToOADate() - 2;
                    string strFromOA2 = fromOA2.ToString("N", culture);

                    double toOA2 = toDate1.ToOADate() - 2;
                    string strToOA2 = toOA2.ToString("N", culture);

                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA2 +
                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA2;
                    break;

                case "CustomDate": case "Custom":
                    // Compared as strings: only exactly '0' to '3' match, so ' 1' or '01' produce
                    // no period condition at all.
                    string tabSelect = filter.GetProperty("selectedType", true);
                    switch (tabSelect) {
                        case "0":
                            // relativeVal is also compared as text; unlike GetParametersValues, a
                            // bad value just leaves the condition empty instead of returning null.
                            string relativeVal = filter.GetProperty("relativeVal", true);
                            currentYear = DateTime.Now.Year;
                            currentMonth = DateTime.Now.Month;
                            currentDay = DateTime.Now.Day;
                            switch (relativeVal) {
                                case "0":
                                    DateTime relDateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relDateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                    double fromOA3 = relDateFrom.ToOADate() - 2;
                                    string strFromOA3 = fromOA3.ToString("N", culture);

                                    double toOA3 = relDateTo.ToOADate() - 2;
                                    string strToOA3 = toOA3.ToString("N", culture);

                                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA3 +
                                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA3;
                                    break;

                                case "1":
                                    if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1) {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    } else if (DateTime.Now.Day == 1) {
                                        currentMonth = DateTime.Now.Month - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    } else {
                                        currentDay = DateTime.Now.Day - 1;
                                    }

                                    DateTime relDateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relDateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                    double fromOA5 = relDateFrom1.ToOADate() - 2;
                                    string strFromOA5 = fromOA5.ToString("N", culture);

                                    double toOA5 = relDateTo1.ToOADate() - 2;
                                    string strToOA5 = toOA5.ToString("N", culture);

                                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA5 +
                                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA5;
                                    break;

                                case "2":
                                    // Example: if today's midnight gives 45006 after the minus 2,
                                    // the bounds print as 45000.0000000 and 45006.9999884.
                                    for (int i = 1; i < 7; i++) {
                                        if (currentDay == 1 && currentMonth == 1) {
                                            currentYear = DateTime.Now.Year - 1;
                                            currentMonth = 12;
                                            currentDay = 31;
                                        } else if (currentDay == 1) {
                                            currentMonth = currentMonth - 1;
                                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                        } else {
                                            currentDay--;
                                        }
                                    }
                                    DateTime relFromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relToDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                                    double fromOA7 = relFromDate.ToOADate() - 2;
                                    string strFromOA7 = fromOA7.ToString("N", culture);

                                    double toOA7 = relToDate.ToOADate() - 2;
                                    string strToOA7 = toOA7.ToString("N", culture);

                                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA7 +
                                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA7;
                                    break;

                                case "3":
                                    for (int i = 1; i < 30; i++) {
                                        if (currentDay == 1 && currentMonth == 1) {
                                            currentYear = DateTime.Now.Year - 1;
                                            currentMonth = 12;
                                            currentDay = 31;
                                        } else if (currentDay == 1) {
                                            currentMonth = currentMonth - 1;
                                            currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                        } else {
                                            currentDay--;
                                        }
                                    }
                                    DateTime relFromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                    DateTime relToDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                                    double fromOA9 = relFromDate1.ToOADate() - 2;
                                    string strFromOA9 = fromOA9.ToString("N", culture);

                                    double toOA9 = relToDate1.ToOADate() - 2;
                                    string strToOA9 = toOA9.ToString("N", culture);

                                    retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA9 +
                                        " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA9;
                                    break;
                            }
                            break;
                        case "1":
                            DateTime tempDateFrom;
                            DateTime tempDateTo;
                            try {
                                // Same dayDate parsing as in GetParametersValues, but a failure
                                // falls back to today with no log entry.
                                tempDateFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date;
                                tempDateTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date.AddSeconds(86399);
                            } catch (Exception) {
                                tempDateFrom = DateTime.Now.Date;
                                tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                            }

                            double fromOA10 = tempDateFrom.ToOADate() - 2;
                            string strFromOA10 = fromOA10.ToString("N", culture);

                            double toOA10 = tempDateTo.ToOADate() - 2;
                            string strToOA10 = toOA10.ToString("N", culture);

                            retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA10 +
                                " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA10;
                            break;

                        case "2":
                            DateTime tempDateFrom1;
                            DateTime tempDateTo1;
                            try {
                                // The month text is zero-based here too: monthMonth '3' selects
                                // month 4, day 1 to day 30.
                                currentYear = int.Parse(filter.GetProperty("monthYear", true));
                                currentMonth = int.Parse(filter.GetProperty("monthMonth", true)) + 1;
                                tempDateFrom1 = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                                tempDateTo1 = new DateTime(currentYear, currentMonth, DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                            } catch (Exception) {
                                tempDateFrom1 = DateTime.Now.Date;
                                tempDateTo1 = DateTime.Now.Date.AddSeconds(86399);
                            }

                            double fromOA11 = tempDateFrom1.ToOADate() - 2;
                            string strFromOA11 = fromOA11.ToString("N", culture);

                            double toOA11 = tempDateTo1.ToOADate() - 2;
                            string strToOA11 = toOA11.ToString("N", culture);

                            retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA11 +
                                " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA11;
                            break;

                        case "3":
                            DateTime tempRangeFrom;
                            DateTime tempRangeTo;
                            try {
                                // The times are kept; on failure both bounds are the current
                                // instant, so the condition becomes a zero-width interval.
                                tempRangeFrom = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
                                tempRangeTo = DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
                            } catch (Exception) {
                                tempRangeFrom = DateTime.Now;
                                tempRangeTo = DateTime.Now;
                            }

                            double fromOA13 = tempRangeFrom.ToOADate() - 2;
                            string strFromOA13 = fromOA13.ToString("N", culture);

                            double toOA13 = tempRangeTo.ToOADate() - 2;
                            string strToOA13 = toOA13.ToString("N", culture);

                            retVal = retVal + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA13 +
                                " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA13;
                            break;
                    }
                    break;
            }
            // Empty when sRunCondition or the selected type matched no case; GetDataParam then
            // leaves it out of the join.
            return retVal;
        }

        /// <summary>
        /// Builds an extra condition from the working-hours settings when the filter's tabPeriod
        /// workHours is outside or weekend; any other value, a null filter or a settings file
        /// without a WorkingHours section gives the empty string. The settings XML named by
        /// PluginConfig mainPluginESEC4Id is loaded again on each call.
        /// </summary>
        public static string GetTabPeriodWorkingHoursDataParam(string sRunCondition, Filter filter)
        {
            string retVal = "";
            CultureInfo culture = new CultureInfo("en-US", false);
            culture.NumberFormat.NumberGroupSizes = new[] { 9 };
            culture.NumberFormat.NumberDecimalDigits = 7;

            if (filter != null)
                filter.SelectTab("tabPeriod");

            if (filter != null)
            {
                if (filter.GetProperty("workHours", true) == "outside" || filter.GetProperty("workHours", true) == "weekend")
                {
                    PluginConfig pc = new PluginConfig("mainPluginESEC4Id");
                    XmlDocument xmlDocument = new XmlDocument();
                    // XmlDocument.Load throws on a missing or malformed file; GetDataParam catches
                    // that and returns null for the whole request.
                    xmlDocument.Load(pc.SettingsXMLFile);

                    XmlNode configSection = xmlDocument.SelectSingleNode("PluginConfiguration/Configuration[@Section='WorkingHours']");
                    if (configSection != null)
                    {
                        if (filter.GetProperty("workHours", true) == "outside")
                        {
                            // Outside hours means an hour before HourStart or after HourEnd, on
                            // the configured working days. With HourStart 8, HourEnd 17 and Days
                            // 2,3,4 the text is ' (DATEPART(HOUR, [MESSAGE_TIMESTAMP])<8 OR
                            // DATEPART(HOUR, [MESSAGE_TIMESTAMP])>17) AND [CORRECTED_DAY] IN
                            // (2,3,4)'; an event at 17:45 has hour 17 and so counts as inside.
                            XmlNode node = configSection.SelectSingleNode("setting[@id='HourStart']");
                            // The setting texts are inserted unquoted, so Days must be a comma
                            // list that SQL accepts inside IN (...) and the hours plain integers.
                            // A missing setting node throws when its InnerText is read.
                            retVal = retVal + " (DATEPART(HOUR, [MESSAGE_TIMESTAMP])<" + node.InnerText;
                            node = configSection.SelectSingleNode("setting[@id='HourEnd']");
                            retVal = retVal + " OR DATEPART(HOUR, [MESSAGE_TIMESTAMP])>" + node.InnerText + ")";
                            node = configSection.SelectSingleNode("setting[@id='Days']");
                            retVal = retVal + " AND [CORRECTED_DAY] IN (" + node.InnerText + ")";
                        }
                        // Weekend means any day not in the working-days list, at any hour: with
                        // Days 2,3,4 the text is ' [CORRECTED_DAY] NOT IN (2,3,4)'. Only one of
                        // the two branches can add text, since workHours has one value.
                        if (filter.GetProperty("workHours", true) == "weekend")
                        {
                            XmlNode node = configSection.SelectSingleNode("setting[@id='Days']");
                            retVal = retVal + " [CORRECTED_DAY] NOT IN (" + node.InnerText + ")";
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Schedule-run version of the timestamp condition, with the same SQL text and number
        /// format as the static overload. The period is read from the schedule's tabPeriod node for
        /// repPlugIn parents and from the filter's tabPeriod otherwise; there are no ESEC3_*
        /// conditions here, only selectedType and relativeVal decide the range.
        /// </summary>
        private string GetTabPeriodDataParam(ScheduleSettings schedSettings, string sDatabaseType, Filter filter)
        {
            string strWhere = "";
            CultureInfo culture = new CultureInfo("en-US", false);
            culture.NumberFormat.NumberGroupSizes = new[] { 9 };
            culture.NumberFormat.NumberDecimalDigits = 7; //We want to increase number of decimals so that we can get more specific date values.
            // The prefix decides where the period comes from: repPlugIn reads the schedule,
            // anything else reads the filter.
            string parentId = schedSettings.GetProperty("parentID");

            if (parentId.StartsWith("repPlugIn"))
            {
                if (schedSettings != null)
                    schedSettings.SetScheduledWorkingNode("tabPeriod");
                int currentYear = DateTime.Now.Year;
                int currentMonth = DateTime.Now.Month;
                int currentDay = DateTime.Now.Day;
                // Compared as text with no parse step, so a bad value produces an empty condition
                // rather than an error.
                string selectedType = schedSettings.GetProperty("selectedType");
                switch (selectedType)
                {
                    case "0":
                        string relativeVal = schedSettings.GetProperty("relativeVal");
                        currentYear = DateTime.Now.Year;
                        currentMonth = DateTime.Now.Month;
                        currentDay = DateTime.Now.Day;
                        switch (relativeVal)
                        {
                            case "0":
                                DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                // Example: if midnight's ToOADate is 45002, the bounds print as
                                // 45000.0000000 and 45000.9999884.
                                double fromOA = dateFrom.ToOADate() - 2;
                                string strFromOA = fromOA.ToString("N", culture);

                                double toOA = dateTo.ToOADate() - 2;
                                string strToOA = toOA.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA;
                                break;

                            case "1":
                                // Day 1 of a month other than 1 uses DaysInMonth of the previous
                                // month in the current year, so month 7 day 1 gives month 6 day
                                // 30.
                                if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1)
                                {
                                    currentYear = DateTime.Now.Year - 1;
                                    currentMonth = 12;
                                    currentDay = 31;
                                }
                                else if (DateTime.Now.Day == 1)
                                {
                                    currentMonth = DateTime.Now.Month - 1;
                                    currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                }
                                else
                                {
                                    currentDay = DateTime.Now.Day - 1;
                                }

                                DateTime dateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                double fromOA1 = dateFrom1.ToOADate() - 2;
                                string strFromOA1 = fromOA1.ToString("N", culture);

                                double toOA1 = dateTo1.ToOADate() - 2;
                                string strToOA1 = toOA1.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA1 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA1;
                                break;

                            case "2":
                                for (int i = 1; i < 7; i++)
                                {
                                    if (currentDay == 1 && currentMonth == 1)
                                    {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    }
                                    else if (currentDay == 1)
                                    {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    }
                                    else
                                    {
                                        currentDay--;
                                    }
                                }
                                // The end bound is always 23:59:59 today from DateTime.Now,
                                // independent of where the walk stopped.
                                DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                               23, 59, 59);

                                double fromOA2 = fromDate.ToOADate() - 2;
                                string strFromOA2 = fromOA2.ToString("N", culture);

                                double toOA2 = toDate.ToOADate() - 2;
                                string strToOA2 = toOA2.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA2 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA2;
                                break;

                            case "3":
                                for (int i = 1; i < 30; i++)
                                {
                                    if (currentDay == 1 && currentMonth == 1)
                                    {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    }
                                    else if (currentDay == 1)
                                    {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    }
                                    else
                                    {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                23, 59, 59);

                                double fromOA3 = fromDate1.ToOADate() - 2;
                                string strFromOA3 = fromOA3.ToString("N", culture);

                                double toOA3 = toDate1.ToOADate() - 2;
                                string strToOA3 = toOA3.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA3 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA3;
                                break;
                        }
                        break;

                    case "1":
                        DateTime tempDateFrom;
                        DateTime tempDateTo;
                        try
                        {
                            // On failure the range falls back to today's midnight to 23:59:59
                            // without logging, so the printed bounds differ by 0.9999884.
                            tempDateFrom =
                                DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("dayDate"), culture)).Date;
                            tempDateTo =
                                DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("dayDate"), culture)).Date.
                                    AddSeconds(86399);
                        }
                        catch (Exception)
                        {
                            tempDateFrom = DateTime.Now.Date;
                            tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        double fromOA4 = tempDateFrom.ToOADate() - 2;
                        string strFromOA4 = fromOA4.ToString("N", culture);

                        double toOA4 = tempDateTo.ToOADate() - 2;
                        string strToOA4 = toOA4.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA4 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA4;
                        break;

                    case "2":
                        DateTime tempDateFrom1;
                        DateTime tempDateTo1;
                        try
                        {
                            // Example: monthMonth '0' selects month 1, day 1 to day 31.
                            currentYear = int.Parse(schedSettings.GetProperty("monthYear"));
                            currentMonth = int.Parse(schedSettings.GetProperty("monthMonth")) + 1;
                            tempDateFrom1 = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                            tempDateTo1 = new DateTime(currentYear, currentMonth,
                                                       DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                        }
                        catch (Exception)
                        {
                            tempDateFrom1 = DateTime.Now.Date;
                            tempDateTo1 = DateTime.Now.Date.AddSeconds(86399);
                        }

                        double fromOA5 = tempDateFrom1.ToOADate() - 2;
                        string strFromOA5 = fromOA5.ToString("N", culture);

                        double toOA5 = tempDateTo1.ToOADate() - 2;
                        string strToOA5 = toOA5.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA5 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA5;
                        break;

                    case "3":
                        DateTime tempRangeFrom;
                        DateTime tempRangeTo;
                        try
                        {
                            tempRangeFrom =
                                DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("rangeFirst"), culture));
                            tempRangeTo =
                                DateTime.FromOADate(Convert.ToDouble(schedSettings.GetProperty("rangeLast"), culture));
                        }
                        catch (Exception)
                        {
                            tempRangeFrom = DateTime.Now;
                            tempRangeTo = DateTime.Now;
                        }

                        double fromOA6 = tempRangeFrom.ToOADate() - 2;
                        string strFromOa6 = fromOA6.ToString("N", culture);

                        double toOA6 = tempRangeTo.ToOADate() - 2;
                        string strToOA6 = toOA6.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOa6 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA6;
                        break;
                }
            }
            else
            {
                int currentYear = DateTime.Now.Year;
                int currentMonth = DateTime.Now.Month;
                int currentDay = DateTime.Now.Day;

                // Filter-based schedules read the period from the filter's tabPeriod, exactly like
                // the Custom branch of the static overload.
                filter.SelectTab("tabPeriod");
                string selectedType = filter.GetProperty("selectedType", true);
                switch (selectedType)
                {
                    case "0":
                        string relativeVal = filter.GetProperty("relativeVal", true);
                        currentYear = DateTime.Now.Year;
                        currentMonth = DateTime.Now.Month;
                        currentDay = DateTime.Now.Day;
                        switch (relativeVal)
                        {
                            case "0":
                                DateTime dateFrom = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                double fromOA = dateFrom.ToOADate() - 2;
                                string strFromOA = fromOA.ToString("N", culture);

                                double toOA = dateTo.ToOADate() - 2;
                                string strToOA = toOA.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA;
                                break;

                            case "1":
                                if (DateTime.Now.Month == 1 && DateTime.Now.Day == 1)
                                {
                                    currentYear = DateTime.Now.Year - 1;
                                    currentMonth = 12;
                                    currentDay = 31;
                                }
                                else if (DateTime.Now.Day == 1)
                                {
                                    currentMonth = DateTime.Now.Month - 1;
                                    currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                }
                                else
                                {
                                    currentDay = DateTime.Now.Day - 1;
                                }

                                DateTime dateFrom1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime dateTo1 = new DateTime(currentYear, currentMonth, currentDay, 23, 59, 59);

                                double fromOA1 = dateFrom1.ToOADate() - 2;
                                string strFromOA1 = fromOA1.ToString("N", culture);

                                double toOA1 = dateTo1.ToOADate() - 2;
                                string strToOA1 = toOA1.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA1 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA1;
                                break;

                            case "2":
                                // The walk steps the running day, month and year; the month 1 day
                                // 1 branch resets the year from DateTime.Now, which holds because
                                // six steps cross at most one year boundary.
                                for (int i = 1; i < 7; i++)
                                {
                                    if (currentDay == 1 && currentMonth == 1)
                                    {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    }
                                    else if (currentDay == 1)
                                    {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    }
                                    else
                                    {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                               23, 59, 59);

                                double fromOA2 = fromDate.ToOADate() - 2;
                                string strFromOA2 = fromOA2.ToString("N", culture);

                                double toOA2 = toDate.ToOADate() - 2;
                                string strToOA2 = toOA2.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA2 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA2;
                                break;

                            case "3":
                                for (int i = 1; i < 30; i++)
                                {
                                    if (currentDay == 1 && currentMonth == 1)
                                    {
                                        currentYear = DateTime.Now.Year - 1;
                                        currentMonth = 12;
                                        currentDay = 31;
                                    }
                                    else if (currentDay == 1)
                                    {
                                        currentMonth = currentMonth - 1;
                                        currentDay = DateTime.DaysInMonth(currentYear, currentMonth);
                                    }
                                    else
                                    {
                                        currentDay--;
                                    }
                                }
                                DateTime fromDate1 = new DateTime(currentYear, currentMonth, currentDay, 0, 0, 0);
                                DateTime toDate1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                23, 59, 59);

                                double fromOA3 = fromDate1.ToOADate() - 2;
                                string strFromOA3 = fromOA3.ToString("N", culture);

                                double toOA3 = toDate1.ToOADate() - 2;
                                string strToOA3 = toOA3.ToString("N", culture);

                                strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA3 +
                                    " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA3;
                                break;
                        }
                        break;

                    case "1":
                        DateTime tempDateFrom;
                        DateTime tempDateTo;
                        try
                        {
                            tempDateFrom =
                                DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date;
                            tempDateTo =
                                DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("dayDate", true), culture)).Date.
                                    AddSeconds(86399);
                        }
                        catch (Exception)
                        {
                            tempDateFrom = DateTime.Now.Date;
                            tempDateTo = DateTime.Now.Date.AddSeconds(86399);
                        }

                        double fromOA4 = tempDateFrom.ToOADate() - 2;
                        string strFromOA4 = fromOA4.ToString("N", culture);

                        double toOA4 = tempDateTo.ToOADate() - 2;
                        string strToOA4 = toOA4.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA4 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA4;
                        break;

                    case "2":
                        DateTime tempDateFrom1;
                        DateTime tempDateTo1;
                        try
                        {
                            currentYear = int.Parse(filter.GetProperty("monthYear", true));
                            currentMonth = int.Parse(filter.GetProperty("monthMonth", true)) + 1;
                            tempDateFrom1 = new DateTime(currentYear, currentMonth, 1, 0, 0, 0);
                            tempDateTo1 = new DateTime(currentYear, currentMonth,
                                                       DateTime.DaysInMonth(currentYear, currentMonth), 23, 59, 59);
                        }
                        catch (Exception)
                        {
                            tempDateFrom1 = DateTime.Now.Date;
                            tempDateTo1 = DateTime.Now.Date.AddSeconds(86399);
                        }

                        double fromOA5 = tempDateFrom1.ToOADate() - 2;
                        string strFromOA5 = fromOA5.ToString("N", culture);

                        double toOA5 = tempDateTo1.ToOADate() - 2;
                        string strToOA5 = toOA5.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA5 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA5;
                        break;

                    case "3":
                        DateTime tempRangeFrom;
                        DateTime tempRangeTo;
                        try
                        {
                            tempRangeFrom =
                                DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeFirst", true), culture));
                            tempRangeTo =
                                DateTime.FromOADate(Convert.ToDouble(filter.GetProperty("rangeLast", true), culture));
                        }
                        catch (Exception)
                        {
                            tempRangeFrom = DateTime.Now;
                            tempRangeTo = DateTime.Now;
                        }

                        double fromOA6 = tempRangeFrom.ToOADate() - 2;
                        string strFromOA6 = fromOA6.ToString("N", culture);

                        double toOA6 = tempRangeTo.ToOADate() - 2;
                        string strToOA6 = toOA6.ToString("N", culture);

                        strWhere = strWhere + " CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) >= " + strFromOA6 +
                            " AND CAST([AGENT_LOGS].[MESSAGE_TIMESTAMP] AS DECIMAL(20,7)) <= " + strToOA6;
                        break;
                }
            }
            // Empty when no case matched, such as a selectedType outside '0' to '3'.
            return strWhere;
        }

        /// <summary>
        /// Working-hours condition for schedule runs, with the same text and settings file as the
        /// static overload; a null schedule gives the empty string. For repPlugIn parents workHours
        /// is read from the schedule without setting its working node, relying on
        /// GetTabPeriodDataParam having moved it to tabPeriod earlier in GetDataParam; other
        /// parents read the filter's tabPeriod.
        /// </summary>
        private string GetTabPeriodWorkingHoursDataParam(ScheduleSettings schedSettings, string sDatabaseType, Filter filter)
        {
            string strWhere = "";
            CultureInfo culture = new CultureInfo("en-US", false);
            culture.NumberFormat.NumberGroupSizes = new[] { 9 };
            culture.NumberFormat.NumberDecimalDigits = 7; //We want to increase number of decimals so that we can get more specific date values.

            if (schedSettings != null)
            {
                string workHours = "";
                string parentId = schedSettings.GetProperty("parentID");
                if (parentId.StartsWith("repPlugIn"))
                {
                    workHours = schedSettings.GetProperty("workHours");
                }
                else
                {
                    filter.SelectTab("tabPeriod");
                    workHours = filter.GetProperty("workHours", true);
                }

                // The same test applies to both sources and is case-sensitive, so Outside or
                // WEEKEND add nothing.
                if (workHours == "outside" || workHours == "weekend") 
                {
                    PluginConfig pc = new PluginConfig("mainPluginESEC4Id");
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(pc.SettingsXMLFile);

                    XmlNode configSection = xmlDocument.SelectSingleNode("PluginConfiguration/Configuration[@Section='WorkingHours']");
                    if (configSection != null)
                    {
                        if (workHours == "outside")
                        {
                            XmlNode node = configSection.SelectSingleNode("setting[@id='HourStart']");
                            // The hour limits use strict < and >, so the HourStart and HourEnd
                            // hours themselves count as working time: with 9 and 18, events at
                            // 9:00 and 18:59 are excluded, while 8:59 and 19:00 are included.
                            strWhere = strWhere + " (DATEPART(HOUR, [MESSAGE_TIMESTAMP])<" + node.InnerText;
                            node = configSection.SelectSingleNode("setting[@id='HourEnd']");
                            strWhere = strWhere + " OR DATEPART(HOUR, [MESSAGE_TIMESTAMP])>" + node.InnerText + ")";
                            node = configSection.SelectSingleNode("setting[@id='Days']");
                            // Outside-hours rows are further limited to the working days, so a row
                            // on a non-working day is not matched by this branch.
                            strWhere = strWhere + " AND [CORRECTED_DAY] IN (" + node.InnerText + ")";
                        }
                        if (workHours == "weekend")
                        {
                            XmlNode node = configSection.SelectSingleNode("setting[@id='Days']");
                            // Rows on non-working days at any hour; the Days setting is shared
                            // with the outside-hours branch.
                            strWhere = strWhere + " [CORRECTED_DAY] NOT IN (" + node.InnerText + ")";
                        }
                    }
                }
            }
            return strWhere;
        }

        /// <summary>
        /// Turns the general tab's sort settings into ' ORDER BY [COLUMN] ASC' or DESC. Returns
        /// null when sorting is disabled or the selected index finds no field, and the empty string
        /// for an unknown key. Example: sortFields 'computer,user', sortSelected '1' and
        /// sortDirection 'descending' give ' ORDER BY [USERNAME] DESC'.
        /// </summary>
        public static string GetSortConditionParam(Filter filter)
        {
            filter.SelectTab("tabGeneral");
            string[] sortFields = null;
            string sortString = filter.GetProperty("sortFields", true);
            // Only the exact word disabled turns sorting off; an empty list splits into one empty
            // field, which fails the lookup below and also ends in null.
            if (sortString == "disabled")
                return null;
            sortFields = sortString.Split(",".ToCharArray());

            string sortSelected = filter.GetProperty("sortSelected", true);
            string sortDirection = filter.GetProperty("sortDirection", true);

            int index = 0;
            string property = "";
            foreach (string field in sortFields)
            {
                // The index is matched as text: index.ToString() must equal sortSelected exactly,
                // so '1' selects the second field but ' 1' or '01' never match.
                if (index.ToString() == sortSelected)
                {
                    property = field;
                    break;
                }
                index++;
            }

            if (property == "")
            {
                GFILog.LogEntry(GFILogType.errorLog, "Unable to retreive sorting condition!");
                return null;
            }

            string sortString2 = "";
            // Any direction other than ascending or descending leaves no keyword, so the SQL
            // default ascending order applies.
            switch (sortDirection)
            {
                case "ascending":
                    sortDirection = "ASC";
                    break;

                case "descending":
                    sortDirection = "DESC";
                    break;

                default:
                    sortDirection = "";
                    break;
            }

            // Maps each sort key to its column. Adding a key needs a branch here and one in each
            // label switch in GetParametersValues; columns qualified by DEVICE_CLASSES or
            // ESEC_CATEGORIES need those tables in the query that uses this text.
            switch (property)
            {
                case "computer":
                    sortString2 = " ORDER BY [COMPUTER_NAME] " + sortDirection;
                    break;

                case "user":
                    sortString2 = " ORDER BY [USERNAME] " + sortDirection;
                    break;

                case "date":
                    sortString2 = " ORDER BY [MESSAGE_TIMESTAMP] " + sortDirection;
                    break;

                case "device_class":
                    sortString2 = " ORDER BY [DEVICE_CLASSES].[NAME] " + sortDirection;
                    break;

                case "device_category":
                    sortString2 = " ORDER BY [ESEC_CATEGORIES].[CATEGORY_NAME] " + sortDirection;
                    break;

                case "device_descr":
                    sortString2 = " ORDER BY [DEVICE_DESCR] " + sortDirection;
                    break;

                case "conn_port":
                    sortString2 = " ORDER BY [CONN_PORT] " + sortDirection;
                    break;

                case "application":
                    sortString2 = " ORDER BY [APPLICATION_NAME] " + sortDirection;
                    break;

                case "device_path":
                    sortString2 = " ORDER BY [DEVICE_PATH] " + sortDirection;
                    break;

                case "event_type":
                    sortString2 = " ORDER BY [MESSAGE_TYPE] " + sortDirection;
                    break;

                case "real_file_type":
                    sortString2 = " ORDER BY [REAL_FILE_TYPE] " + sortDirection;
                    break;

                // An unknown key is logged and gives the empty string rather than null, so no
                // ORDER BY is added and nothing fails.
                default:
                    sortString2 = "";
                    GFILog.LogEntry(GFILogType.errorLog, "Found unknown sort condition: " + property);
                    break;
            }

            return sortString2;
        }
    }
}
