// Saves a custom report, schedules it, finds it due, sets up its run and generates its data, against the
// database that RSBL_CONNECTION_STRING names (the SQL Server stand-in in stubs/sqlserver).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RSBL;
using Lib = RSBL.RSBL;

/// <summary>
/// Runs once from top to bottom, and each step uses ids made by the steps before it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The few rows a run needs: the system's week start, a production place, and the definition of report 4001.
        Lib.ExecuteNonQuery("INSERT OR REPLACE INTO Settings (Subject, Value) VALUES ('ReportWeeklyStartTime', @time), ('ReportDayOfWeekStart', @day)",
            new List<SqlParameter> { new SqlParameter("@time", "06:00"), new SqlParameter("@day", "cMonday") }, CommandType.Text);
        // ProdPlace 1 is the Id that the selection string below is built from.
        Lib.ExecuteNonQuery("INSERT OR REPLACE INTO ProdPlace (ProdPlace_Id, Name) VALUES (1, 'Press 1')", null, CommandType.Text);
        // RepId 4001 must match the ReportId set on the custom report below.
        Lib.ExecuteNonQuery(@"INSERT OR REPLACE INTO ReportDefinition (RepId, ReportName, TemplateName, IniFile, RptName, AlternateRptName, HasTimeRange, AllowedTimePeriods, HasProdPlaces)
            VALUES (@id, 'rptOee', 'OEE per machine', 'oee.ini', 'oee.rpt', 'oee_landscape.rpt', 1, '0;1;2;3;4;5;6', 1)",
            new List<SqlParameter> { new SqlParameter("@id", 4001) }, CommandType.Text);

        var report = new ReportInfo
        {
            CustomReportName = "Last week's OEE",
            User_Id = 1,
            CreatedByUser_Id = 1,
            ReportId = 4001,
            SelString = Lib.ConcatinateSqlSelection("", Lib.GetSqlSelectionForObjectNode(new List<SelectedSourceItem> { new SelectedSourceItem { Id = 1 } }, ReportSources.cProdPlaceField)),
            Notes = "",
            TimeZoneId = "UTC",
            DateTimeSelection = new RSDate(ReportPeriod.TimePeriodType.Week, (int)RSDate.CommonIntervals.Last, DateTime.Now, DateTime.Now).InitializeTimeRange(),
        };
        // Passed by ref so SaveCustomReport can return the saved report's id, which the schedule,
        // the rule lookup and CreateReportInfo all use.
        int id = 0;
        Lib.SaveCustomReport(report, ref id);
        Console.WriteLine("Saved custom report {0}: {1}", id, report.SelString);

        // Schedules the report just saved; the rule this creates is found again below by its
        // CustomReportId.
        Lib.AddScheduledReport(id, Lib.IntervalType.Weekly, Lib.IntervalType.WeekDay, "1,2,3,4,5,6,7", DateTime.Today.AddHours(6),
            Lib.Destination.Email, "reports@example.com", "OEE", "", true, false, "UTC", DateTime.Today.AddDays(-8), "en-US", "en-US");
        // First throws InvalidOperationException if no active rule has this report's id.
        AutoRule rule = Lib.GetActiveAutoRules().First(r => r.CustomReportId == id);
        Console.WriteLine("Scheduled: {0}", rule);
        DateTime? due = rule.GetLatestTriggerUpToNow(DateTime.Now);
        Console.WriteLine("Due since: {0}", due.HasValue ? due.Value.ToString("s") : "not due");

        // Builds the run from the stored report by its id, in the rule's culture and language, and
        // not from the report object above.
        ReportInfo run = ReportInfo.CreateReportInfo(id, rule.Culture, rule.Language);
        Console.WriteLine("Run {0} of '{1}' from {2}", run.ClientId, run.ReportName, run.DateTimeSelection.FormatedTimeRange);

        // The highest ProcedureCall Id before the run, so the query below lists only calls made
        // after it; on an empty table MAX gives NULL, and Id > NULL matches no row.
        object lastCall = Lib.ExecuteScalar("SELECT MAX(Id) FROM ProcedureCall");
        Lib.CreatePdtMachineReport(run);
        // The rule is marked processed only after the data has been generated.
        Lib.SetAutoRuleLastProcessedTime(rule.ScheduleId, DateTime.Now);
        DataTable calls = Lib.GetDataTable("SELECT Name, Parameters FROM ProcedureCall WHERE Id > @last ORDER BY Id",
            new List<SqlParameter> { new SqlParameter("@last", lastCall) }, CommandType.Text);
        // Parameters holds each call's parameters as JSON, as SqliteEngine.RunProcedure records
        // them.
        foreach (DataRow call in calls.Rows)
            Console.WriteLine("Called {0} {1}", call["Name"], call["Parameters"]);
    }
}
