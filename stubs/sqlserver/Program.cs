// A stand-in for SQL Server: the console start of the TDS listener over SQLite.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 14330;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
            }

            var server = new TdsServer(port, Path.Combine(AppContext.BaseDirectory, "database"));
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
