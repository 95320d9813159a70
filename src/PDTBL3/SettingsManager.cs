using System;
using System.Collections.Generic;
using System.Data;
using PDT.BL.Common.Classes;

namespace PDTBL3
{
    /// <summary>
    /// The system's settings as the database holds them (spAx_Std_SettingsGet: Subject and Value
    /// rows), read when first needed and then kept.
    /// </summary>
    public class SettingsManager
    {
        private static readonly SettingsManager instance = new SettingsManager();
        private readonly object loadLock = new object();
        private Dictionary<SettingSubject, Setting> settings;

        private SettingsManager()
        {
        }

        public static SettingsManager GetSettingsManager()
        {
            return instance;
        }

        /// <summary>
        /// The subjects that have a value.
        /// </summary>
        public Dictionary<SettingSubject, Setting> Settings
        {
            get
            {
                lock (loadLock)
                {
                    if (settings == null)
                        settings = Load();
                    return settings;
                }
            }
        }

        /// <summary>
        /// A subject without a value gives an empty setting: "", midnight, false.
        /// </summary>
        public Setting this[SettingSubject subject]
        {
            get
            {
                Setting setting;
                return Settings.TryGetValue(subject, out setting) ? setting : new Setting(string.Empty);
            }
        }

        private static Dictionary<SettingSubject, Setting> Load()
        {
            var result = new Dictionary<SettingSubject, Setting>();
            DataTable table = RSBL.RSBL.GetDataTable("[dbo].[spAx_Std_SettingsGet]", (List<KeyValuePair<string, object>>)null, CommandType.StoredProcedure);
            foreach (DataRow row in table.Rows)
            {
                SettingSubject subject;
                if (!row.IsNull("Value") && Enum.TryParse(row["Subject"].ToString(), out subject))
                    result[subject] = new Setting(row["Value"].ToString());
            }
            return result;
        }
    }
}
