/*
 * Builds the settings object that a report run needs from a stored custom report. CreateReportInfo
 * reads the report row and its custom fields, switches the current thread's culture and UI culture
 * to the rule's, and resolves template paths. It then computes the time selection, builds
 * localized selection text and locates the customer logo. The week, shift and custom-schedule
 * branches adjust or replace the RSDate after it is built. SelString feeds the source lookups that
 * GetStrSelectedFromReportSources turns into readable text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.VisualBasic;
using PDT.BL.Common.Classes;
using PDT.BL.Common.DB;
using PDT.BL.Common.Extensions;
using PDTBL3;
using pdtTek;
using PDT.Data;

namespace RSBL
{
	public class ReportInfo
	{
		public int ReportId;
		public string ReportName;
		public string ReportIniShortName;
		public string ReportIniFullName;
		public string NoteWithoutPP;
		public string ReportTemplateFullName;
		public string SelectedSignature;
		public string ReportAlternateTemplateFullName;
		public int ReportDefaultOrientation;
		public int ReportOrientation;
		public string SelectedPeriodName;
		public string Notes;
		public string SelPeriod;
		public string StrSelected;
		public string SelString;
		public int ClientId;
		public int CustomReportId;
		public string CustomReportName;
		public int? User_Id;
		public int? CreatedByUser_Id;
		public int? AccessLevel;
		public int sqlResult;
		public string err;
		public string ArticleIdSelection;
		public string OrderIdSelection;
		public string TaskIdSelection;
		public int RsDayStart;
		public bool EnabledCustomColors;
		public string SelectedSpeedUnitName;
		public OutputType Output;
		public RSDate DateTimeSelection;
		public LabelInfo Label;
		public string CustomerLogoFile;
		public ReportProgress progress;
		public ReportSources SourceNodes;
		public ReportPeriod TimeLimits;
		public bool UseCustomOrder;
		public List<int> Departments;
		public List<int> Usergroups;
		public string Culture;
		public string Language;
        public string TimeZoneId;
        public Dictionary<ReportCustParams, string> CustomParams;
		public bool HasDtoWithNote;

		/// <summary>
		/// One settings manager shared by all instances; CreateReportInfo reads the orientation
		/// switch and the logo setting from it.
		/// </summary>
		static SettingsManager SM = SettingsManager.GetSettingsManager();

		/// <summary>
		/// Culture and Language default to the calling thread's cultures; CreateReportInfo
		/// overwrites both with the rule's values.
		/// </summary>
		public ReportInfo()
		{
			Departments = new List<int>();
			Usergroups = new List<int>();
            CustomParams = new Dictionary<ReportCustParams, string>();
			Culture = Thread.CurrentThread.CurrentCulture.Name;
			Language = Thread.CurrentThread.CurrentUICulture.Name;
		}

		public string SelectedTemplateFullName
		{
			get
			{
				// The alternate template is chosen only when both orientations are known (not -1)
				// and differ; for example, default 0 with chosen 1 picks
				// ReportAlternateTemplateFullName.
				if ((ReportOrientation != -1) &&
					(ReportDefaultOrientation != -1) &&
					(ReportDefaultOrientation != ReportOrientation))
					return ReportAlternateTemplateFullName;
				else
					return ReportTemplateFullName;
			}
		}
		public string TemplateFolderFullName
		{
			get 
			{
				// Requires ReportTemplateFullName to be set, as FillReportTemplateFileNames does;
				// returns the folder that contains the template.
				return Directory.GetParent(ReportTemplateFullName).FullName;
			}
		}
		public string[] GetSplittedByFieldsSelection()
		{
			// Reads SelString, so it must be called after the report row has been loaded.
			return RSBL.GetSplittedByFieldsSelection(SelString);
		}

		public static string GetPeriodDivisionName(int periodDivision)
		{
			// Codes 1 to 4 map to Year, Month, Week and Day; any other value gives an empty
			// string.
			switch (periodDivision)
			{
				case 1: return "Year";
				case 2: return "Month";
				case 3: return "Week";
				case 4: return "Day";
				default: return "";
			}
		}

		private static string GetSpeedUnitName(int speedUnit)
		{
			// A boxed int is never DBNull and is always numeric, so 0 gives "Hour" and every other
			// value gives "Min".
			if (Information.IsDBNull(speedUnit))
				return null;
			if (Information.IsNumeric(speedUnit))
			{
				if (speedUnit == 0)
					return "Hour";
				else
					return "Min";
			}
			else
				return speedUnit.ToString();
		}

		/// <summary>
		/// Expects the custom report to exist, since Rows[0] throws when the query returns no row.
		/// The thread cultures set below are not restored, so later formatting on this thread keeps
		/// the rule's culture.
		/// </summary>
		public static ReportInfo CreateReportInfo(int customReportId, string ruleCulture, string ruleLanguage, bool useCustomSchedule = false)
		{
			DataTable customReportTable = RSBL.GetCustomReport(customReportId);
            DataTable customFieldTable = RSBL.GetReportCustomFields(customReportId);
			DataRow rpt = customReportTable.Rows[0];
			var firstDayOfWeekSource = (StartOfWeekOrDaySourceType)(short)rpt["FirstDayOfWeekSource"];
			var startTimeOfDaySource = (StartOfWeekOrDaySourceType)(short)rpt["StartTimeOfDaySource"];
			ReportInfo reportInfo = new ReportInfo();

            reportInfo.Culture = ruleCulture;
            reportInfo.Language = ruleLanguage;

            // These assignments persist on the calling thread after this method returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(ruleCulture);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ruleLanguage);

			reportInfo.CustomReportId = (int)rpt["CustomReport_Id"];
			reportInfo.CustomReportName = (string)rpt["CustomReportName"];
			reportInfo.ReportId = (int)rpt["RepId"];
			string reportNameString = TekText.GetReportsString(ruleLanguage, (string)rpt["ReportName"]);
			// A result equal to "?[[name]]?" is treated as a missing translation, and TemplateName
			// is used instead.
			reportInfo.ReportName = reportNameString != String.Format("?[[{0}]]?", (string)rpt["ReportName"]) ? reportNameString : (string)rpt["TemplateName"];
			// A DBNull or false AccessLevel gives 0; true gives 1.
			reportInfo.AccessLevel = (!Information.IsDBNull(rpt["AccessLevel"]) ? Convert.ToBoolean(rpt["AccessLevel"]) : false) ? 1 : 0;
			reportInfo.ReportIniShortName = (string)rpt["IniFile"];
			reportInfo.Notes = (string)rpt["Notes"];
			reportInfo.SelString = (string)rpt["SelectionListSQL"];
			// A null or false Orientation gives 0, otherwise 1; FillReportTemplateFileNames may
			// overwrite this with the default orientation.
			reportInfo.ReportOrientation =  (rpt.IsNull("Orientation") || !Convert.ToBoolean(rpt["Orientation"]) ? 0 : 1);
			reportInfo.ClientId = RSBL.GetClientId();

			if (!Information.IsDBNull(rpt["ArticleIdSelection"]))
				reportInfo.ArticleIdSelection = (string)rpt["ArticleIdSelection"];
			if (!Information.IsDBNull(rpt["OrderIdSelection"]))
				reportInfo.OrderIdSelection = (string)rpt["OrderIdSelection"];

			reportInfo.SelectedPeriodName = GetPeriodDivisionName((int)rpt["PeriodDivision"]);
			reportInfo.SelectedSpeedUnitName = GetSpeedUnitName((int)rpt["SpeedUnit"]);

			string reportsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");


			// The setting is negated: when changing orientation is not enabled, the default
			// orientation replaces the stored one.
			reportInfo.FillReportTemplateFileNames(reportsPath, !SM[SettingSubject.MPvalueReportChangeOrientation].BooleanValue);

			reportInfo.EnabledCustomColors = Convert.ToBoolean(rpt["EnabledCustomColor"]);

			reportInfo.TimeLimits = new ReportPeriod(reportInfo.ReportId);

            reportInfo.TimeZoneId = (string)rpt["TimeZoneId"];

			// DateTimeSelection and CustomParams are filled only when the report shows a time
			// period. Otherwise DateTimeSelection stays null, CustomParams stays empty and the
			// shift branch below is skipped.
			if (reportInfo.TimeLimits.ShowTimePeriod)
			{
				var periodType = (ReportPeriod.TimePeriodType)rpt["PeriodType"];
				int periodValue = Information.IsDBNull(rpt["PeriodValue"]) ? 0 : (int)rpt["PeriodValue"];
				var fromDate = (DateTime)rpt["FromDate"];
				var toDate = (DateTime)rpt["ToDate"];
				// StartTimeOfWeek is split at its first colon, so "06:30" gives hour 6 and minute
				// 30. A value without ':' makes IndexOf return -1, and Substring then throws.
				int startHour = int.Parse(rpt["StartTimeOfWeek"].ToString().Substring(0, rpt["StartTimeOfWeek"].ToString().IndexOf(":")));
				int startMinute = int.Parse(rpt["StartTimeOfWeek"].ToString().Substring(rpt["StartTimeOfWeek"].ToString().IndexOf(":") + 1));
                var firstDayOfWeek = RSBL.GetFirstDayOfWeek(firstDayOfWeekSource);

				// For week values -2 and -1, the range is replaced by one that runs from the
				// latest start of the week up to now.
				if (periodType == ReportPeriod.TimePeriodType.Week
						&& (periodValue == -2 || periodValue == -1))
				{
					toDate = DateAndTime.Now;
					var date = DateAndTime.Today;
					// Steps back to the most recent first day of the week, counting a Sunday start
					// as 7. For example, today Wednesday (3) with Monday (1) first gives (7+3-1)%7
					// = 2 days back; today Sunday (0) with Monday first gives 6.
					date = date.AddDays(-(7 + (int)DateTime.Today.DayOfWeek - (int)(firstDayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday + 1 : firstDayOfWeek)) % 7);
					date = date.AddHours(startHour);
					fromDate = date.AddMinutes(startMinute);
					// If this week's start at the configured time is still ahead, for example on
					// the first day before startHour, the previous week's start is used.
					if (fromDate >= toDate)
					{
						fromDate = fromDate.AddDays(-7);
					}
				}
                reportInfo.DateTimeSelection = new RSDate(periodType,
																	periodValue,
																	fromDate,
																	toDate)
                                                                    .SetFirstDayOfWeekSource(firstDayOfWeekSource)
                                                                    .SetStartTimeOfDaySource(startTimeOfDaySource).SetCulture(ruleCulture)
                                                                    .InitializeTimeRange();
                // A custom schedule replaces the selection just built, and only for report 4091
                // (see SetCustomTimeRange).
                if (useCustomSchedule)
                {
                    reportInfo.SetCustomTimeRange(firstDayOfWeekSource, ruleCulture);
                }
                // Maps each custom field row's ParamName, converted with ToEnum, to its
                // ParamValue; duplicate converted names make ToDictionary throw.
                reportInfo.CustomParams = customFieldTable.Rows.Count > 0 ? customFieldTable.AsEnumerable().ToDictionary(r => r["ParamName"].ToString().ToEnum(ReportCustParams.None), r => r["ParamValue"].ToString()) : new Dictionary<ReportCustParams, string>();
			}
			if (reportInfo.DateTimeSelection != null)
			{
				// A negative shift value is resolved against the current moment. The first common
				// team interval for the selected machines supplies the range; with none found, the
				// range collapses to now and ShiftsNotAvailable is set.
				if (reportInfo.DateTimeSelection.Type == ReportPeriod.TimePeriodType.Shift && (int)reportInfo.DateTimeSelection.Value < 0)
				{
					DateTime time = DateTime.Now;
					string prodPlaceSelection = RSBL.GetSourceFromSelection("ProdPlace.ProdPlace_Id", reportInfo.SelString, true);
					string opStationSelection = RSBL.GetSourceFromSelection("OperatorStation.OperatorStation_Id", reportInfo.SelString, true);
					string depSelection = RSBL.GetSourceFromSelection("Department.Department_Id", reportInfo.SelString, true);
					string siteSelection = RSBL.GetSourceFromSelection("Site.Id", reportInfo.SelString, true);
					var teamInterval = RSBL.GetCommonTeamIntervalsForMachines(siteSelection, depSelection, opStationSelection, prodPlaceSelection, time, time, (int)reportInfo.DateTimeSelection.Value);
					if (teamInterval != null && teamInterval.Count > 0)
					{
						reportInfo.DateTimeSelection.FromDate = (DateTime)teamInterval[0]["StartTime"];
						reportInfo.DateTimeSelection.ToDate = (DateTime)teamInterval[0]["EndTime"];
					}
					else
					{
						reportInfo.DateTimeSelection.ShiftsNotAvailable = true;
						reportInfo.DateTimeSelection.FromDate = time;
						reportInfo.DateTimeSelection.ToDate = time;
					}

				}
			}

			// A DBNull SortOrder means no custom order.
			reportInfo.UseCustomOrder = !Information.IsDBNull(rpt["SortOrder"]) ? Convert.ToBoolean(rpt["SortOrder"]) : false;

			string usergroup = RSBL.GetReportValue(reportInfo.ReportId, "TempDttypeGroup", "rsApp");
			// Only a non-empty value other than "0" triggers the copy from the favorite.
			if(!string.IsNullOrEmpty(usergroup) && usergroup != "0")
			{
				RSBL.CopyTempDttypeGroupFromFavorite(reportInfo.CustomReportId, reportInfo.ClientId);
			}

			// Resolves the folder of this assembly from its CodeBase URI, unescaping it so that
			// escaped characters such as %20 become real path characters.
			UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
			string executingPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
			string logoPath = SM.Settings.ContainsKey(SettingSubject.RSCustomerLogoUri) ? SM[SettingSubject.RSCustomerLogoUri].StringValue : string.Empty;
			if (!string.IsNullOrEmpty(logoPath))
			{
				// A "?v=" suffix is cut off before the path is combined, so "logo.png?v=3" becomes
				// "logo.png"; a match at position 0 is left in place.
				int questionMarkPos = logoPath.IndexOf("?v=");
				if (questionMarkPos > 0)
				{
					logoPath = logoPath.Substring(0, questionMarkPos);
				}
				logoPath = Path.Combine(executingPath, logoPath);
			}

			// CustomerLogoFile stays null when the setting is missing or the file does not exist;
			// File.Exists returns false for an empty string.
			if (File.Exists(logoPath))
				reportInfo.CustomerLogoFile = logoPath;

            // Each argument is the id list for one source kind taken from SelString;
            // GetStrSelectedFromReportSources reads the resulting tables by position.
            DataSet selDs = RSBL.GetReportSourceNames(
                               siteIds:        RSBL.GetSourceFromSelection("Site.Id", reportInfo.SelString, true),
	                           depIds:         RSBL.GetSourceFromSelection("Department.Department_Id", reportInfo.SelString, true),
	                           osIds:          RSBL.GetSourceFromSelection("OperatorStation.OperatorStation_Id", reportInfo.SelString, true),
	                           ppIds:          RSBL.GetSourceFromSelection("ProdPlace.ProdPlace_Id", reportInfo.SelString, true),
	                           dttypeGroupIds: RSBL.GetSourceFromSelection("DTTypeGroup.DTTypeGroup_Id", reportInfo.SelString, true),
	                           dttypeIds:      RSBL.GetSourceFromSelection("DowntimeType.DTType_Id", reportInfo.SelString, true),
	                           teamIds:        RSBL.GetSourceFromSelection("Team.Team_Id", reportInfo.SelString, true),
	                           orderIds:       RSBL.GetSourceFromSelection("Orders.Order_ID", reportInfo.SelString, true),
	                           taskIds:        RSBL.GetSourceFromSelection("OM_Task.Task_Id", reportInfo.SelString, true));

			reportInfo.SourceNodes = new ReportSources(selDs);
			reportInfo.StrSelected = GetStrSelectedFromReportSources(reportInfo, selDs);
			// The first selection field containing "DTO.Note" decides the flag, which is true only
			// if that field also contains "True"; with no such field it is false.
			string hasDtoWithNote = reportInfo.GetSplittedByFieldsSelection().FirstOrDefault(s => s.Contains("DTO.Note"));
			reportInfo.HasDtoWithNote = !string.IsNullOrEmpty(hasDtoWithNote) ? hasDtoWithNote.Contains("True") : false;

			return reportInfo;
		}

		/// <summary>
		/// Sets the static Locale of TekReports and TekNames to the report language, which stays in
		/// effect after this call. It translates the Desc column of table 4 in place, then appends
		/// one segment per source kind in a fixed order. Tables 0 to 9 must exist in that order,
		/// and empty lists are passed on as null.
		/// </summary>
		private static string GetStrSelectedFromReportSources(ReportInfo custRepoInfo, DataSet ds)
		{
			TekReports.Locale = custRepoInfo.Language;
			TekNames.Locale = custRepoInfo.Language;

			for (int i = 0; i < ds.Tables[4].Rows.Count; i++)
			{
				ds.Tables[4].Rows[i]["Desc"] = TekText.GetString(custRepoInfo.Language, ds.Tables[4].Rows[i]["Desc"].ToString());
			}

			string StrSelected = String.Empty;
			List<SelectedSourceItem> selectedSiteItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[0]);
			List<SelectedSourceItem> selectedDepItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[1]);
			List<SelectedSourceItem> selectedOpStationItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[2]);
			List<SelectedSourceItem> selectedProdPlaceItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[3]);
			List<SelectedSourceItem> selectedDttgItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[4]);
			List<SelectedSourceItem> selectedDttypeCategoryItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[5]);
			List<SelectedSourceItem> selectedDttypeItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[6]);
			List<SelectedSourceItem> selectedTeamItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[7]);
			List<string> selectedOrderNumbers = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[8]).Select(d => d.Name).ToList();
			List<string> selectedTasksItems = RSBL.GetSelectedSourceItemsFromDataTable(ds.Tables[9]).Select(d => d.Name).ToList();

			var articles = RSBL.GetSourceFromSelection("Orders.ProductNo", custRepoInfo.SelString, true);
			// An empty article string gives no items; otherwise the string is split on commas as
			// it stands.
			var selectedArticles = articles == "" ? new List<string>() : articles.Split(',').ToList();
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedSiteItems.Count > 0 ? selectedSiteItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_Site"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedDepItems.Count > 0 ? selectedDepItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_Department"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedOpStationItems.Count > 0 ? selectedOpStationItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_OperatorStations"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedProdPlaceItems.Count > 0 ? selectedProdPlaceItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_ProdPlaces"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedDttgItems.Count > 0 ? selectedDttgItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_DowntimeTypeGroup"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedDttypeCategoryItems.Count > 0 ? selectedDttypeCategoryItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_DowntimeCategory"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedDttypeItems.Count > 0 ? selectedDttypeItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_DowntimeType"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForObjectNode(selectedTeamItems.Count > 0 ? selectedTeamItems : null, TekText.GetReportsString(custRepoInfo.Language, "Node_txt_Team"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForSimpleNode(selectedOrderNumbers.Count > 0 ? selectedOrderNumbers : null, TekText.GetString(custRepoInfo.Language, "cOrder_no"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForSimpleNode(selectedArticles.Count > 0 ? selectedArticles : null, TekText.GetString(custRepoInfo.Language, "cArticleNo"));
			StrSelected = StrSelected + RSBL.GetStrSelectionForSimpleNode(selectedTasksItems.Count > 0 ? selectedTasksItems : null, TekText.GetString(custRepoInfo.Language, "cTasks"));

			return StrSelected;
		}

		/// <summary>
		/// Sets both template paths under reportsPath and reads the default orientation. The chosen
		/// orientation is replaced only when IsDefaultOrientationUsed is true, and otherwise keeps
		/// its earlier value.
		/// </summary>
		public void FillReportTemplateFileNames(string reportsPath, bool IsDefaultOrientationUsed)
		{
			string reportFileName = RSBL.GetRptName(ReportId);
			ReportTemplateFullName = Path.Combine(reportsPath, reportFileName);

			string alternateReportFileName = RSBL.GetAlternateRptName(ReportId);
			ReportAlternateTemplateFullName = Path.Combine(reportsPath, alternateReportFileName);

			ReportDefaultOrientation = RSBL.GetAlternativeOrientationType(ReportId);
			if (IsDefaultOrientationUsed)
			{
				ReportOrientation = ReportDefaultOrientation;
			}
		}

		/// <summary>
		/// Only report 4091 has a custom schedule. Today is numbered Monday=1 to Sunday=7, and the
		/// stored StartDay, StartTime, EndDay and EndTime under "schedule" plus that number give
		/// the range. Any value that is 0 leaves DateTimeSelection unchanged, and an unparsable
		/// value counts as 0, which includes a midnight time stored as 0.
		/// </summary>
		private void SetCustomTimeRange(StartOfWeekOrDaySourceType firstDayOfWeekSource, string culture)
		{
			if (ReportId == 4091)
			{
				int today = DateAndTime.Weekday(DateAndTime.Now, FirstDayOfWeek.Monday);
				int fromDay, fromTime, toDay, toTime;
				int.TryParse(RSBL.GetReportValue(ReportId, "StartDay", "schedule" + today.ToString()), out fromDay);
				int.TryParse(RSBL.GetReportValue(ReportId, "StartTime", "schedule" + today.ToString()), out fromTime);
				int.TryParse(RSBL.GetReportValue(ReportId, "EndDay", "schedule" + today.ToString()), out toDay);
				int.TryParse(RSBL.GetReportValue(ReportId, "EndTime", "schedule" + today.ToString()), out toTime);

				if (fromDay != 0 && fromTime != 0 && toDay != 0 && toTime != 0)
				{
					var fromDta = default(DateTime);
					var toDta = default(DateTime);
					var diffFrom = 0;
					// A start day of 7 on a Monday means yesterday's Sunday, so the offset is -1
					// rather than 6.
					if(fromDay == 7 && today == 1)
					{
						diffFrom = -1;
					}
					else
					{
						diffFrom = fromDay - today;
					}
					fromDta = DateAndTime.Today.AddDays(diffFrom);
					// Times are hours*100 + minutes, so 2230 adds 22 hours and 30 minutes to the
					// start of the day.
					fromDta = fromDta.AddHours(fromTime/100);
					fromDta = fromDta.AddMinutes(fromTime % 100);
					// The end day has no wrap rule and is offset from today directly; for example,
					// today 3 with EndDay 5 gives two days ahead.
					var diff = toDay - today;

					toDta = DateAndTime.Today.AddDays(diff);
					toDta = toDta.AddHours(toTime / 100);
					toDta = toDta.AddMinutes(toTime % 100);

					// Both bounds are given, so the selection keeps them (a value of 0 would replace
					// them with the system start date and now).
					DateTimeSelection = new RSDate(ReportPeriod.TimePeriodType.UserSelection,
																	(int)RSDate.EnabledUserDates.All,
																	fromDta,
																	toDta)
                                                                    .SetFirstDayOfWeekSource(firstDayOfWeekSource).SetCulture(culture)
                                                                    .InitializeTimeRange();
				}
			}
		}

        /// <summary>
        /// The result rests only on the ReportId range: ids above 5000 return true, and 5000 or
        /// below return false.
        /// </summary>
        public bool IsJaldatorLabel()
        {
            return ReportId > 5000;
        }

    }

}
