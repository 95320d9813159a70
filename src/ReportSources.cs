/*
 * Records, as read-only flags, which kinds of source selection a report uses: sites, departments,
 * operator stations, production places, teams, signatures, downtime types with their groups and
 * categories, orders, articles, tasks, and period or speed options. Flags come from a settings row
 * (fetched by report id or passed in), from an RS_Template, or from a data set of source tables,
 * where a flag is true when its table has any selected item. The data-set path also pushes
 * selections down the machine hierarchy. The constants give Table.Column names for each source
 * kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PDT.Data;
using PDT.BL.Common.Extensions;

namespace RSBL
{
    public class ReportSources
    {
        public const string cProdPlaceField = "ProdPlace.ProdPlace_Id";
        public const string cSiteField = "Site.Id";
        public const string cDepartmentField = "Department.Department_Id";
        public const string cOperatorStationField = "OperatorStation.OperatorStation_Id";
        public const string cTeamField = "Team.Team_Id";
        public const string cSignatureField = "LogbookNote.Id";
        public const string cDowntimeTypeGroupField = "DTTypeGroup.DTTypeGroup_Id";
        /// <summary>
        /// Holds the same text as cDowntimeTypeField, so both point at the same column.
        /// </summary>
        public const string cDowntimeTypeCategoryField = "DowntimeType.DTType_Id";
        public const string cDowntimeTypeField = "DowntimeType.DTType_Id";
        public const string cOrderField = "Orders.Order_ID";
        public const string cOrderFieldNums = "Orders.Order_No";
        public const string cArticleField = "Orders.ProductNo";
        public const string cTaskField = "OM_Task.Task_Id";    
    
        public bool HasProdPlace { get; private set; }

        public bool HasOperatorStations { get; private set; }

        public bool HasDepartments { get; private set; }

        public bool HasSites { get; private set; }

        public bool HasTeams { get; private set; }

        public bool HasSignature { get; private set; }

        public bool HasDowntimeTypeGroups { get; private set; }

        public bool HasDowntimeTypeCategories { get; private set; }

        public bool HasDowntimeTypes { get; private set; }

        public bool HasArticles { get; private set; }

        public bool HasOrders { get; private set; }

        public bool HasTasks { get; private set; }

        public bool HasTeamsByPeriod { get; private set; }

        public bool HasShiftsByPeriod { get; private set; }

        public bool HasTimeSpeedUnit { get; private set; }


        /// <summary>
        /// Each HasOnly property is true only when exactly its own flag among departments,
        /// production places and operator stations is set. After the DataSet constructor's cascade,
        /// HasOnlyDepartmentFromMachines and HasOnlyOperatorStationFromMachines are always false,
        /// since a department turns on operator stations and those turn on production places.
        /// </summary>
        public bool HasOnlyDepartmentFromMachines { get { return  HasDepartments && !HasProdPlace && !HasOperatorStations; } }

        public bool HasOnlyProdplaceFromMachines { get { return !HasDepartments && HasProdPlace && !HasOperatorStations; } }

        public bool HasOnlyOperatorStationFromMachines { get { return !HasDepartments && !HasProdPlace && HasOperatorStations; } }

        /// <summary>
        /// Three column names differ from their properties: HasProdPlaces, HasSignatures and
        /// HasDowntimeCategories; each read passes false as the fallback.
        /// </summary>
        void FillSourcesFromDataRow(DataRow ReportRow)
        {
            HasProdPlace = ReportRow.CastAs("HasProdPlaces", false);
            HasOperatorStations = ReportRow.CastAs("HasOperatorStations", false);
            HasDepartments = ReportRow.CastAs("HasDepartments", false);
            HasSites = ReportRow.CastAs("HasSites", false);
            HasTeams = ReportRow.CastAs("HasTeams", false);
            HasSignature = ReportRow.CastAs("HasSignatures", false);
            HasDowntimeTypeGroups = ReportRow.CastAs("HasDowntimeTypeGroups", false);
            HasDowntimeTypeCategories = ReportRow.CastAs("HasDowntimeCategories", false);
            HasDowntimeTypes = ReportRow.CastAs("HasDowntimeTypes", false);
            HasOrders = ReportRow.CastAs("HasOrders", false);
            HasArticles = ReportRow.CastAs("HasArticles", false);
            HasTeamsByPeriod = ReportRow.CastAs("HasTeamsByPeriod", false);
            HasShiftsByPeriod = ReportRow.CastAs("HasShiftsByPeriod", false);
            HasTimeSpeedUnit = ReportRow.CastAs("HasTimeSpeedUnit", false);
            HasTasks = ReportRow.CastAs("HasTasks", false);
        }

        /// <summary>
        /// With no rows returned every flag stays false, whereas the DataRow constructor throws on
        /// a null row.
        /// </summary>
        public ReportSources(int Report_Id)
        {
            DataTable reportTbl = RSBL.GetReportSourcesSettingsByReportId(Report_Id);
            if (reportTbl.Rows.Count > 0)
            {
                FillSourcesFromDataRow(reportTbl.Rows[0]);
            }
        }

        public ReportSources(DataRow ReportRow)
        {
            if (ReportRow == null)
            {
                throw new ArgumentNullException("Can't fill report sources data");
            }

            FillSourcesFromDataRow(ReportRow);
        }

        /// <summary>
        /// Expects at least ten tables in a fixed order: 0 sites, 1 departments, 2 operator
        /// stations, 3 production places, 4 to 6 downtime groups, categories and types, 7 teams, 8
        /// orders, 9 tasks; a missing index throws. Signatures, articles, the by-period flags and
        /// the time speed unit are never set here and stay false.
        /// </summary>
        public ReportSources(DataSet ReportDataSet)
        {
            HasSites = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[0]).Count > 0;
            HasDepartments = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[1]).Count > 0;
            HasOperatorStations = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[2]).Count > 0;
            HasProdPlace = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[3]).Count > 0;
            HasTeams = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[7]).Count > 0;
            HasDowntimeTypeGroups = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[4]).Count > 0;
            HasDowntimeTypeCategories = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[5]).Count > 0;
            HasDowntimeTypes = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[6]).Count > 0;
            HasOrders = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[8]).Count > 0;
            HasTasks = RSBL.GetSelectedSourceItemsFromDataTable(ReportDataSet.Tables[9]).Count > 0;

            // The three checks run top-down, so one site selection cascades all the way: sites set
            // departments, which set operator stations, which set production places. Reordering
            // them would stop the chain after one step.
            if (HasSites)
            {
                HasDepartments = true;
            }

            if (HasDepartments)
            {
                HasOperatorStations = true;
            }

            if (HasOperatorStations)
            {
                HasProdPlace = true;
            }
        }
 
        /// <summary>
        /// Null template flags become false through GetValueOrDefault, while HasTimeSpeedUnit is
        /// copied directly.
        /// </summary>
        ReportSources(RS_Template template)
        {
            HasProdPlace = template.HasProdPlaces.GetValueOrDefault();
            HasOperatorStations = template.HasOperatorStations.GetValueOrDefault();
            HasDepartments = template.HasDepartments.GetValueOrDefault();
            HasSites = template.HasSites.GetValueOrDefault();
            HasTeams = template.HasTeams.GetValueOrDefault();
            HasSignature = template.HasSignatures.GetValueOrDefault();
            HasDowntimeTypeGroups = template.HasDowntimeTypeGroups.GetValueOrDefault();
            HasDowntimeTypeCategories = template.HasDowntimeCategories.GetValueOrDefault();
            HasDowntimeTypes = template.HasDowntimeTypes.GetValueOrDefault();
            HasOrders = template.HasOrders.GetValueOrDefault();
            HasArticles = template.HasArticles.GetValueOrDefault();
            HasTeamsByPeriod = template.HasTeamsByPeriod.GetValueOrDefault();
            HasShiftsByPeriod = template.HasShiftsByPeriod.GetValueOrDefault();
            HasTimeSpeedUnit = template.HasTimeSpeedUnit;
            HasTasks = template.HasTasks.GetValueOrDefault();
        }

        /// <summary>
        /// Leaves every flag false except HasProdPlace, which makes HasOnlyProdplaceFromMachines
        /// true.
        /// </summary>
        ReportSources()
        {
            HasProdPlace = true;
        }

        /// <summary>
        /// Builds the flags straight from the template's values through the private template
        /// constructor.
        /// </summary>
        public static ReportSources GetDxSources(RS_Template template)
        {
            return new ReportSources(template);
        }
    }
}
