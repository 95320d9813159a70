/*
 * ConnectionString reads the variable again on every access, so a change is seen by the next read;
 * an unset or empty variable throws instead of returning a value.
 */
using System;

namespace PDT.BL.Common.DB
{
    /// <summary>
    /// The database connection string, taken from the environment variable RSBL_CONNECTION_STRING.
    /// </summary>
    public class ConnectionStringManager
    {
        public const string VariableName = "RSBL_CONNECTION_STRING";

        public string ConnectionString
        {
            get
            {
                string value = Environment.GetEnvironmentVariable(VariableName);
                if (string.IsNullOrEmpty(value))
                    throw new InvalidOperationException("The environment variable " + VariableName + " is not set; it must hold the database connection string.");
                return value;
            }
        }
    }
}
