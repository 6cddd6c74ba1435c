// Stand-in for SQL Server, which cannot be had here. A console server on 127.0.0.1 that speaks as
// much TDS as Mono's SqlClient needs to call stored procedures (PRELOGIN without encryption,
// LOGIN7, RPC requests) and hands each procedure call to PostgreSQL as a call of the function of
// the same name with the same named arguments, sending its rows back. A PostgreSQL error comes
// back as a TDS error with its message.
// Settings: SQLSERVER_PORT (default 14330) and SQLSERVER_POSTGRES (the Npgsql connection string),
// or the arguments --port N and --postgres CONNECTIONSTRING.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(Setting(args, "--port", "SQLSERVER_PORT", "14330"));
            string postgres = Setting(args, "--postgres", "SQLSERVER_POSTGRES", "Host=127.0.0.1;Port=5432;Username=halcyon;Password=halcyon;Database=halcyon_settings");

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}", port);

            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client, postgres).Run()) { IsBackground = true }.Start();
            }
        }

        private static string Setting(string[] args, string name, string variable, string fallback)
        {
            int i = Array.IndexOf(args, name);
            if (i >= 0 && i + 1 < args.Length)
                return args[i + 1];
            return Environment.GetEnvironmentVariable(variable) ?? fallback;
        }
    }
}
