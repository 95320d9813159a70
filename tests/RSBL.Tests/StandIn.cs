using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.Json;
using SqlServerStandIn;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port and points the library at it before it first
    /// reads its connection string; the tests that use it run one after another.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly TdsServer server;

        public StandIn()
        {
            server = new TdsServer(0, Path.Combine(AppContext.BaseDirectory, "database"));
            server.Start();
            Environment.SetEnvironmentVariable("RSBL_CONNECTION_STRING",
                string.Format("Data Source=127.0.0.1,{0};User ID=rsbl;Password=rsbl;Encrypt=false;Connect Timeout=30", server.Port));

            // The settings and the installation date are read once, when first needed.
            foreach (var setting in Settings)
                Sql("INSERT INTO Settings (Subject, Value) VALUES (@p0, @p1)", setting.Key, setting.Value);
            Sql("INSERT INTO Installation (BeginTime) VALUES (@p0)", InstallationDate);
        }

        public static readonly DateTime InstallationDate = new DateTime(2020, 1, 1);

        public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>
        {
            { "ReportWeeklyStartTime", "06:00" },
            { "StartTimeOfDay", "22:00" },
            { "ReportDayOfWeekStart", "cMonday" },
            { "START_DAY_OF_WEEK", "cTuesday" },
            { "EARLIEST_START_TIME_OF_WEEK", "05:30" },
            { "MPvalueReportChangeOrientation", "true" },
            { "RSCustomerLogoUri", "rsbl-logo.png?v=3" },
        };

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>SQL text with @p0, @p1, ... bound to the values, through the library's own call.</summary>
        public static void Sql(string sql, params object[] values)
        {
            Lib.ExecuteNonQuery(sql, Parameters(values), CommandType.Text);
        }

        public static DataTable Query(string sql, params object[] values)
        {
            return Lib.GetDataTable(sql, Parameters(values), CommandType.Text);
        }

        /// <summary>The parameters of the procedure's calls, newest first, as JSON objects.</summary>
        public static List<string> Calls(string procedure)
        {
            var calls = new List<string>();
            foreach (DataRow row in Query("SELECT Parameters FROM ProcedureCall WHERE Name = @p0 ORDER BY Id DESC", procedure).Rows)
                calls.Add((string)row[0]);
            return calls;
        }

        /// <summary>The parameters of the procedure's latest call by name.</summary>
        public static Dictionary<string, object> LastCall(string procedure)
        {
            var result = new Dictionary<string, object>();
            foreach (JsonProperty p in JsonDocument.Parse(Calls(procedure)[0]).RootElement.EnumerateObject())
            {
                result[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt64()
                    : p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                    : p.Value.ValueKind == JsonValueKind.Null ? null : (object)p.Value.GetRawText();
            }
            return result;
        }

        private static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "RSLog.log");

        /// <summary>The length of the library's log, RSLog.log, so far.</summary>
        public static long LogLength()
        {
            return File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
        }

        /// <summary>What the library's log gained after the given length.</summary>
        public static string LogSince(long length)
        {
            using (var stream = File.OpenRead(LogFile))
            {
                stream.Seek(length, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        private static List<SqlParameter> Parameters(object[] values)
        {
            var parameters = new List<SqlParameter>();
            for (int i = 0; i < values.Length; i++)
                parameters.Add(new SqlParameter("@p" + i, values[i] ?? DBNull.Value));
            return parameters;
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<StandIn>
    {
    }
}
