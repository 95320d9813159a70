// A stand-in for SQL Server: runs the requests that the TDS side reads on one SQLite in-memory
// database, made afresh from database/schema.sql, with procedure bodies from database/procedures
// and scalar functions from database/functions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>The SQL Server types that answers are sent in.</summary>
    public enum ColumnType { Int, SmallInt, BigInt, Bit, Float, DateTime, NVarChar }

    public class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<ColumnType> Types = new List<ColumnType>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>One parameter of a call, with the value already read into a .NET value.</summary>
    public class CallParameter
    {
        public string Name;
        public bool IsOutput;
        public TypeInfo Type;
        public object Value;

        public string BareName { get { return Name.Trim().TrimStart('@'); } }
    }

    public class SqliteEngine : IDisposable
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private static readonly Regex DboPrefix = new Regex(@"\[?\bdbo\]?\s*\.\s*", RegexOptions.IgnoreCase);
        private static readonly Regex SplitCall = new Regex(@"\[?\bSplit\]?\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex ParameterName = new Regex(@"@\w+");
        private static readonly Regex UnendedStatement = new Regex(@"(?<=[^;\s])(\s*\n\s*)(?=(UPDATE|DELETE|INSERT)\s)", RegexOptions.IgnoreCase);
        private static readonly Regex OnlyName = new Regex(@"^\[?(\w+)\]?\s*;?$");

        private readonly SqliteConnection db;
        private readonly string folder;

        public SqliteEngine(string folder)
        {
            this.folder = folder;
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            db.CreateFunction("split_json", (string list, string delimiter) => SplitToJson(list, delimiter));
            string functions = Path.Combine(folder, "functions");
            if (Directory.Exists(functions))
            {
                foreach (string file in Directory.GetFiles(functions, "*.sql"))
                {
                    string body = Rewrite(File.ReadAllText(file));
                    db.CreateFunction(Path.GetFileNameWithoutExtension(file), (object[] args) => RunFunction(body, args));
                }
            }
            using (var cmd = new SqliteCommand(File.ReadAllText(Path.Combine(folder, "schema.sql")), db))
                cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>A procedure's plain name: no schema, no brackets.</summary>
        public static string ProcedureName(string name)
        {
            return name.Split('.').Last().Trim().Trim('[', ']');
        }

        /// <summary>
        /// SQL text: a batch holding only a name runs that procedure; anything else runs on SQLite
        /// with its parameters bound by name.
        /// </summary>
        public List<ResultSet> RunText(string sql, List<CallParameter> parameters)
        {
            string text = Rewrite(sql).Trim();
            Match only = OnlyName.Match(text);
            if (only.Success)
                return RunProcedure(only.Groups[1].Value, parameters);
            return Run(text, parameters);
        }

        /// <summary>
        /// Records the call in ProcedureCall, then runs database/procedures/NAME.sql if it exists. A
        /// one-row, one-column result named like an OUTPUT parameter sets that parameter instead.
        /// </summary>
        public List<ResultSet> RunProcedure(string name, List<CallParameter> parameters)
        {
            name = ProcedureName(name);
            var record = new Dictionary<string, object>();
            foreach (CallParameter p in parameters)
                record[p.Name.Trim()] = ForJson(p.Value);
            using (var cmd = new SqliteCommand("INSERT INTO ProcedureCall (Name, Parameters, Time) VALUES (@name, @parameters, @time)", db))
            {
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@parameters", JsonSerializer.Serialize(record));
                cmd.Parameters.AddWithValue("@time", DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
                cmd.ExecuteNonQuery();
            }

            string file = Path.Combine(folder, "procedures", name + ".sql");
            if (!File.Exists(file))
                return new List<ResultSet>();

            var results = new List<ResultSet>();
            foreach (ResultSet result in Run(Rewrite(File.ReadAllText(file)), parameters))
            {
                CallParameter output = result.Rows.Count == 1 && result.Names.Count == 1
                    ? parameters.FirstOrDefault(p => p.IsOutput && string.Equals(p.BareName, result.Names[0].TrimStart('@'), StringComparison.OrdinalIgnoreCase))
                    : null;
                if (output != null)
                    output.Value = result.Rows[0][0];
                else
                    results.Add(result);
            }
            return results;
        }

        private List<ResultSet> Run(string sql, List<CallParameter> parameters)
        {
            var results = new List<ResultSet>();
            using (var cmd = new SqliteCommand(sql, db))
            {
                foreach (string name in ParameterName.Matches(sql).Cast<Match>().Select(m => m.Value).Distinct())
                {
                    CallParameter given = parameters.FirstOrDefault(p => string.Equals(p.BareName, name.Substring(1), StringComparison.OrdinalIgnoreCase));
                    cmd.Parameters.AddWithValue(name, given == null ? DBNull.Value : ToSqlite(given.Value));
                }
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0)
                            results.Add(Read(reader));
                    }
                    while (reader.NextResult());
                }
            }
            return results;
        }

        private static ResultSet Read(SqliteDataReader reader)
        {
            var result = new ResultSet();
            var declared = new string[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                result.Names.Add(reader.GetName(i));
                declared[i] = DeclaredType(reader, i);
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    if (declared[i] == null && !reader.IsDBNull(i))
                        declared[i] = reader.GetDataTypeName(i);
                    row[i] = reader.GetValue(i);
                }
                result.Rows.Add(row);
            }
            for (int i = 0; i < declared.Length; i++)
                result.Types.Add(TypeOf(declared[i]));
            return result;
        }

        /// <summary>
        /// The column's declared type, which SQLite knows before any row is read; null for a
        /// computed column, whose values tell its type.
        /// </summary>
        private static string DeclaredType(SqliteDataReader reader, int ordinal)
        {
            try
            {
                string type = reader.GetDataTypeName(ordinal);
                return type == "BLOB" || type == "INTEGER" || type == "REAL" || type == "TEXT" ? null : type;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// The declared column type, or for a computed column the type of its values (SQLite names
        /// those INTEGER, REAL and TEXT).
        /// </summary>
        private static ColumnType TypeOf(string declared)
        {
            switch ((declared ?? "").ToUpperInvariant())
            {
                case "INT":
                case "INTEGER": return ColumnType.Int;
                case "SMALLINT": return ColumnType.SmallInt;
                case "BIGINT": return ColumnType.BigInt;
                case "BIT": return ColumnType.Bit;
                case "FLOAT":
                case "REAL": return ColumnType.Float;
                case "DATETIME": return ColumnType.DateTime;
                default: return ColumnType.NVarChar;
            }
        }

        private object RunFunction(string body, object[] args)
        {
            using (var cmd = new SqliteCommand(body, db))
            {
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + (i + 1), args[i] ?? DBNull.Value);
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// Drops the dbo schema prefix, ends a statement that the next line's UPDATE, DELETE or
        /// INSERT follows without a semicolon (T-SQL needs none), and turns Split(list, delimiter)
        /// into a one-column subquery of the list's values.
        /// </summary>
        public static string Rewrite(string sql)
        {
            sql = DboPrefix.Replace(sql, "");
            sql = UnendedStatement.Replace(sql, ";$1");
            Match m;
            while ((m = SplitCall.Match(sql)).Success)
            {
                int depth = 1, end = m.Index + m.Length;
                for (; end < sql.Length && depth > 0; end++)
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                string args = sql.Substring(m.Index + m.Length, end - 1 - (m.Index + m.Length));
                sql = sql.Substring(0, m.Index) + "(SELECT value FROM json_each(split_json(" + args + ")))" + sql.Substring(end);
            }
            return sql;
        }

        private static string SplitToJson(string list, string delimiter)
        {
            if (string.IsNullOrEmpty(list))
                return "[]";
            return JsonSerializer.Serialize(list.Split(new[] { string.IsNullOrEmpty(delimiter) ? "," : delimiter }, StringSplitOptions.None)
                .Select(s => s.Trim()).Where(s => s.Length > 0));
        }

        /// <summary>Values as SQLite keeps them: datetimes as text, booleans as 0/1, tables as JSON.</summary>
        public static object ToSqlite(object value)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            if (value is DateTime)
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1 : 0;
            if (value is Guid)
                return value.ToString();
            if (value is List<object[]>)
                return JsonSerializer.Serialize(((List<object[]>)value).Select(r => r.Select(ForJson)));
            return value;
        }

        private static object ForJson(object value)
        {
            object stored = ToSqlite(value);
            return stored == DBNull.Value ? null : stored;
        }
    }
}
