/*
 * Tests the string helpers that build SQL selection conditions from chosen items, join them with
 * AND, and parse them back into id lists, quoted product numbers or per-field values. The tests
 * also cover the short display texts shown for a selection. Items builds SelectedSourceItem lists
 * named "N" plus the id. SelectionNames builds ten two-column tables in which only the listed
 * indexes get a row.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    public class SelectionStringTests
    {
        private static List<SelectedSourceItem> Items(params int[] ids)
        {
            var items = new List<SelectedSourceItem>();
            foreach (var id in ids)
                items.Add(new SelectedSourceItem { Id = id, Name = "N" + id });
            return items;
        }

        /// <summary>Ten selection-name tables, as the report selection procedure returns them.</summary>
        public static DataSet SelectionNames(params int[] nonEmptyTables)
        {
            // Table i, when listed, gets one row with ID i + 1 and Desc "Item" plus i; every other
            // table keeps its columns but has no rows.
            var ds = new DataSet();
            for (int i = 0; i < 10; i++)
            {
                var t = ds.Tables.Add();
                t.Columns.Add("ID", typeof(int));
                t.Columns.Add("Desc", typeof(string));
                if (System.Array.IndexOf(nonEmptyTables, i) >= 0)
                    t.Rows.Add(i + 1, "Item" + i);
            }
            return ds;
        }

        [Fact]
        public void BuiltSelectionParsesBack()
        {
            // Each node's condition is wrapped in parentheses and joined with " AND ". An empty
            // first argument yields just the new part.
            string sel = Lib.ConcatinateSqlSelection("", Lib.GetSqlSelectionForObjectNode(Items(1, 2), ReportSources.cDepartmentField));
            // Apostrophes in quoted values are doubled, so O'Neil becomes 'O''Neil'.
            sel = Lib.ConcatinateSqlSelection(sel, Lib.GetSqlSelectionForSimpleNode(new List<string> { "O'Neil" }, ReportSources.cArticleField, true));
            // A null item list contributes nothing, as the missing Team part in the expected
            // string shows.
            sel = Lib.ConcatinateSqlSelection(sel, Lib.GetSqlSelectionForObjectNode(null, ReportSources.cTeamField));
            // "true" becomes True without quotes, and "5" stays an unquoted 5.
            sel = Lib.ConcatinateSqlSelection(sel, Lib.GetSqlSelectionForCustomBooleanNode("true", "DTO.Note"));
            sel = Lib.ConcatinateSqlSelection(sel, Lib.GetSqlSelectionForCustomStringNode("5", "Unit"));

            Assert.Equal("( Department.Department_Id=1 OR Department.Department_Id=2 ) AND ( Orders.ProductNo='O''Neil' ) AND ( DTO.Note=True ) AND ( Unit=5 )", sel);
            // With true as the third argument, only the values are returned, comma-joined, instead
            // of the condition text.
            Assert.Equal("1,2", Lib.GetSourceFromSelection(ReportSources.cDepartmentField, sel, true));
            Assert.Equal("Department.Department_Id=1 OR Department.Department_Id=2", Lib.GetSourceFromSelection(ReportSources.cDepartmentField, sel));
            // A field that does not appear in the selection gives an empty string.
            Assert.Equal("", Lib.GetSourceFromSelection(ReportSources.cSiteField, sel, true));
            Assert.Equal(new List<int> { 1, 2 }, Lib.GetIdsListFromSQL(sel, ReportSources.cDepartmentField));
            Assert.Empty(Lib.GetIdsListFromSQL("", ReportSources.cDepartmentField));
            // One entry per parenthesized part, four here.
            Assert.Equal(4, Lib.GetSplittedByFieldsSelection(sel).Length);
            Assert.Equal(new List<string> { "'A'", "'B'" }, Lib.GetProductNumsListFromSQL("Orders.ProductNo='A' OR Orders.ProductNo='B'", ReportSources.cArticleField));
            // Product numbers keep their quotes and doubled apostrophes, and the Site part of the
            // selection is ignored.
            Assert.Equal(new List<string> { "'MOTOR'", "'O''Neil'" }, Lib.GetProductNumsListFromSQL(Lib.ConcatinateSqlSelection("( Site.Site_Id=1 )",
                Lib.GetSqlSelectionForSimpleNode(new List<string> { "MOTOR", "O'Neil" }, ReportSources.cArticleField, true)), ReportSources.cArticleField));
        }

        [Fact]
        public void ParameterListFromCondition()
        {
            // The text after '=' in each OR-joined term is joined with commas. Null gives an empty
            // string, and a term without '=' throws IndexOutOfRangeException.
            Assert.Equal("1,2", Lib.GetParameterListFromSQLCondition("Site.Id=1 OR Site.Id=2"));
            Assert.Equal("", Lib.GetParameterListFromSQLCondition(null));
            Assert.Equal("'MOTOR','B'", Lib.GetParameterListFromSQLCondition("Orders.ProductNo='MOTOR' OR Orders.ProductNo='B'"));
            Assert.Throws<System.IndexOutOfRangeException>(() => Lib.GetParameterListFromSQLCondition("Site.Id"));
        }

        [Fact]
        public void AllReportSelectionsKeepOnlyOfferedSources()
        {
            var info = new ReportInfo
            {
                SelString = "( Site.Id=3 ) AND ( Team.Team_Id=4 OR Team.Team_Id=5 ) AND ( Unit=1 ) AND ( Other.Id=9 )",
                SourceNodes = new ReportSources(SelectionNames(0)),
            };

            var selections = Lib.GetAllReportSelections(info);

            // Only the Site.Id and Unit conditions come back, keyed by field with their values.
            // The Team and Other parts are dropped.
            Assert.Equal(new Dictionary<string, string> { { "Site.Id", "3" }, { "Unit", "1" } }, selections);
            // An empty selection string gives an empty dictionary.
            Assert.Empty(Lib.GetAllReportSelections(new ReportInfo { SelString = "" }));
        }

        [Fact]
        public void DisplayTextShowsThreeItems()
        {
            // Up to three names are shown; more add ",..." after the third. The text starts with
            // the label and a colon and ends with ';'.
            Assert.Equal("Site:N1, N2, N3,...;", Lib.GetStrSelectionForObjectNode(Items(1, 2, 3, 4, 5), "Site"));
            Assert.Equal("Site:N1;", Lib.GetStrSelectionForObjectNode(Items(1), "Site"));
            // A null or empty list gives an empty string with no label.
            Assert.Equal("", Lib.GetStrSelectionForObjectNode(null, "Site"));
            Assert.Equal("Art:a, b, c,...;", Lib.GetStrSelectionForSimpleNode(new List<string> { "a", "b", "c", "d" }, "Art"));
            Assert.Equal("", Lib.GetStrSelectionForSimpleNode(new List<string>(), "Art"));
        }
    }
}
