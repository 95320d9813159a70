using System;
using System.Data.SqlClient;

namespace PDT.BL.Common.DB
{
    /// <summary>
    /// A SqlConnection that is open from construction and closed on Dispose; it stands wherever a
    /// SqlConnection is expected.
    /// </summary>
    public class ImprovedSqlConnection : IDisposable
    {
        private readonly SqlConnection connection;

        public ImprovedSqlConnection(string connectionString)
        {
            connection = new SqlConnection(connectionString);
            connection.Open();
        }

        public static implicit operator SqlConnection(ImprovedSqlConnection improved)
        {
            return improved.connection;
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
