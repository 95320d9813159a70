/*
 * Tests RSBL's calls on report working data: client id allocation, clearing temporary tables,
 * distinct and sorted lists read from report tables, and logging of failing SQL. StandIn.Sql seeds
 * rows. StandIn.Query and StandIn.Calls read back table contents and the parameters of recorded
 * procedure calls. All tests share one database in the "database" collection, so rows and ids left
 * here are visible to later tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    [Collection("database")]
    public class WorkingDataTests
    {
        [Fact]
        public void ClientIdIsRaisedByOnePerRun()
        {
            // The table is reset to a single row so that the ids handed out below are predictable.
            StandIn.Sql("DELETE FROM RS_ClientId; INSERT INTO RS_ClientId (Client_Id) VALUES (@p0)", 10);

            Assert.Equal(10, Lib.GetCurrentClientId());
            // GetClientId raises the stored id by one and returns it, while GetCurrentClientId
            // only reads it. The raise is recorded as a spUpdateRSClientId call.
            Assert.Equal(11, Lib.GetClientId());
            Assert.Equal(11, Lib.GetCurrentClientId());
            Assert.Contains("\"@Client_id\":11", StandIn.Calls("spUpdateRSClientId")[0]);
            // Runs started at once each get their own id.
            int[] together = Enumerable.Range(0, 40).AsParallel().WithDegreeOfParallelism(4).Select(_ => Lib.GetClientId()).ToArray();
            Assert.Equal(Enumerable.Range(12, 40), together.OrderBy(id => id));

            StandIn.Sql("UPDATE RS_ClientId SET Client_Id = -1");
            // A stored id of -1 makes GetClientId throw a plain Exception. The id is set back to
            // 11 afterwards for whatever runs next.
            Assert.Throws<Exception>(() => Lib.GetClientId());
            StandIn.Sql("UPDATE RS_ClientId SET Client_Id = 11");
        }

        [Fact]
        public void TempDataCallsReachTheServer()
        {
            StandIn.Sql(@"INSERT INTO PDT_Stat (Client_Id, ProdPlace_Id) VALUES (7, 1); INSERT INTO RS_Data_Prodplace (Client_Id, ProdPlaceDes) VALUES (7, 'Press');
                INSERT INTO TempDTTypeGroup VALUES (7, 5, 50)");
            // SetNotes and FillPPsDataInDB leave data behind, which the two clear calls must then
            // remove from all four tables.
            Lib.SetNotes("notes", 7);
            Lib.FillPPsDataInDB(7, "1,2", "3");
            Lib.ClearReportTempData();
            Lib.CleareReportNotes();

            // Besides the given arguments, the fill procedure receives IsCustomSortOrderUsed as 1
            // and the sort culture "en-us".
            Assert.Equal("{\"@Client_id\":7,\"@PP_Ids\":\"1,2\",\"@DP_Ids\":\"3\",\"@IsCustomSortOrderUsed\":1,\"@SortCultureShortName\":\"en-us\"}",
                StandIn.Calls("spAx_Std_Fill_RS_PP_DATA")[0]);
            foreach (string table in new[] { "PDT_Stat", "RS_Data_Prodplace", "TempDTTypeGroup", "ReportNotes" })
                Assert.Empty(StandIn.Query("SELECT * FROM " + table).Rows);
        }

        [Fact]
        public void ListsOverReportTables()
        {
            // Client 301 gets a duplicated Press row and a row with no name. Client 302 gets a row
            // that must never show up in 301's results.
            StandIn.Sql("INSERT INTO PDT_Stat (Client_Id, ProdPlace_Id, ProdPlaceDes, GoalAvailability) VALUES (@p0, 1, 'Press', 0.9), (@p0, 1, 'Press', 0.9), (@p0, 2, 'Saw', 0.8), (@p0, 3, NULL, 0.7), (@p1, 4, 'Other', 0.1)", 301, 302);
            StandIn.Sql("INSERT INTO RS_Data_Prodplace (Client_Id, ProdPlaceDes, Sorting) VALUES (@p0, 'B', 1), (@p0, 'A', 2), (@p0, 'B', 3), (@p0, 'C', 2)", 301);

            // The result is distinct non-null names for the client, comma-joined, and the table
            // may be named with or without "dbo.". The order is not fixed, so both sides are
            // compared sorted.
            Assert.Equal(new[] { "Press", "Saw" }, Lib.GetListsStr("dbo.PDT_Stat", "ProdPlaceDes", 301).Split(',').OrderBy(s => s));
            Assert.Equal(new[] { "Press", "Saw" }, Lib.GetLists("PDT_Stat", "ProdPlaceDes", 301).OrderBy(s => s));
            // A client with no rows gives an empty string.
            Assert.Equal("", Lib.GetListsStr("PDT_Stat", "ProdPlaceDes", 999));
            // B has Sorting 1 and 3 yet ends last. A and C both have Sorting 2 and keep the order
            // they were inserted in.
            Assert.Equal(new List<string> { "A", "C", "B" }, Lib.GetSortedPPLists(301));

            DataTable goals = Lib.GetGoalAvailabilityForPPFromPDTStat(301);
            // There is one value per place for client 301: the duplicated Press row collapses, the
            // unnamed place 3 stays, and client 302 is left out.
            Assert.Equal(new[] { 0.9, 0.8, 0.7 }, goals.AsEnumerable().Select(r => (double)r["GoalAvailability"]));
        }

        [Fact]
        public void FailingSqlIsLoggedThenThrown()
        {
            long log = StandIn.LogLength();

            // Each failing call writes its trailing number and a tag for the call kind to the log,
            // then rethrows the SqlException.
            Assert.Throws<SqlException>(() => Lib.GetDataTable("SELECT * FROM NoSuchTable", new List<SqlParameter>(), CommandType.Text, 41));
            Assert.Throws<SqlException>(() => Lib.ExecuteNonQuery("UPDATE NoSuchTable SET A = 1", null, CommandType.Text, 42));
            Assert.Throws<SqlException>(() => Lib.ExecuteScalar("SELECT A FROM NoSuchTable", null, CommandType.Text, 43));
            // With true passed, GetDataSet does not throw. It logs the failure as an ERROR line
            // carrying the database engine's message.
            Lib.GetDataSet("SELECT 1 AS One; SELECT * FROM NoSuchTable", null, CommandType.Text, true, 44);
            Lib.LogDebug("debug line");

            string text = StandIn.LogSince(log);
            Assert.Contains("41: (Exception in GetData) SELECT * FROM NoSuchTable", text);
            Assert.Contains("42: (Exception in NonQuery) UPDATE NoSuchTable", text);
            Assert.Contains("43: (Exception in Scalar) SELECT A FROM NoSuchTable", text);
            Assert.Contains("ERROR 44: SQLite Error 1: 'no such table: NoSuchTable'", text);
            // LogDebug writes its text after a DEBUG marker.
            Assert.Contains("DEBUG debug line", text);
        }
    }
}
