using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PDT.BL.Common.Classes;

namespace PDT.Data.Managers
{
    /// <summary>
    /// Entity names per language as the database holds them (spAx_Std_EntityLocalizationGet:
    /// Entity_Id and Name rows for a type and a language, and an entity when @Entity_Id is given).
    /// </summary>
    public class LocalizationEntityManager
    {
        /// <summary>
        /// The entity's name in that language, else the fallback. An empty language means the
        /// current UI language.
        /// </summary>
        public string GetEntityLocalization(LocalizationEntityType.TypesEnum type, int id, string language, string fallback)
        {
            string name;
            return GetLocalizations(type, language, id).TryGetValue(id, out name) ? name : fallback;
        }

        public static DataTable LocalizeDTTypes(DataTable table, string languageOrIdColumn, string idOrNameColumn, string nameOrTargetColumn)
        {
            return Localize(LocalizationEntityType.TypesEnum.DowntimeTypeKey, table, languageOrIdColumn, idOrNameColumn, nameOrTargetColumn);
        }

        public static DataTable LocalizeDTTypeGroups(DataTable table, string languageOrIdColumn, string idOrNameColumn, string nameOrTargetColumn)
        {
            return Localize(LocalizationEntityType.TypesEnum.DowntimeTypeGroupKey, table, languageOrIdColumn, idOrNameColumn, nameOrTargetColumn);
        }

        /// <summary>
        /// (table, language, idColumn, nameColumn) translates nameColumn in place; (table, idColumn,
        /// nameColumn, targetColumn), told apart by its second argument naming a column, writes the
        /// translation in the current UI language into targetColumn. Rows whose id is empty or
        /// below 1 are left as they are.
        /// </summary>
        private static DataTable Localize(LocalizationEntityType.TypesEnum type, DataTable table, string second, string third, string fourth)
        {
            bool toTarget = table.Columns.Contains(second);
            string language = toTarget ? null : second;
            string idColumn = toTarget ? second : third;
            string nameColumn = toTarget ? third : fourth;
            // In place, the name column is the target too.
            string targetColumn = fourth;

            if (!table.Columns.Contains(idColumn))
                return table;
            if (!table.Columns.Contains(targetColumn))
                table.Columns.Add(targetColumn, typeof(string));

            Dictionary<int, string> names = GetLocalizations(type, language);
            foreach (DataRow row in table.Rows)
            {
                int id;
                if (row.IsNull(idColumn) || !int.TryParse(row[idColumn].ToString(), out id) || id < 1)
                    continue;
                string name;
                row[targetColumn] = names.TryGetValue(id, out name) ? name : row[nameColumn];
            }
            return table;
        }

        /// <summary>
        /// The names of one entity, or of every entity of the type without an id.
        /// </summary>
        private static Dictionary<int, string> GetLocalizations(LocalizationEntityType.TypesEnum type, string language, int? id = null)
        {
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@TypeId", (int)type),
                new SqlParameter("@Language", string.IsNullOrEmpty(language) ? Thread.CurrentThread.CurrentUICulture.Name : language)
            };
            if (id.HasValue)
                parameters.Add(new SqlParameter("@Entity_Id", id.Value));
            var result = new Dictionary<int, string>();
            foreach (DataRow row in RSBL.RSBL.GetDataTable("[dbo].[spAx_Std_EntityLocalizationGet]", parameters).Rows)
                result[Convert.ToInt32(row["Entity_Id"])] = row["Name"].ToString();
            return result;
        }
    }
}
