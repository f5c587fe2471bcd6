// Stand-in for Microsoft SQL Server: entry point. Reads the settings (Port, DataDir, Login, Password) from
// SqlServer.exe.config, or from the command line (SqlServer.exe [port] [datadir] [password]), and serves TDS on
// 127.0.0.1 only.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        public static string DataDir, Login, Password;

        static int Main(string[] args)
        {
            var s = ConfigurationManager.AppSettings;
            int port = int.Parse(args.Length > 0 ? args[0] : (s["Port"] ?? "14330"));
            string dir = args.Length > 1 ? args[1] : (s["DataDir"] ?? "data");
            DataDir = Path.IsPathRooted(dir) ? dir : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
            Login = s["Login"] ?? "sa";
            Password = args.Length > 2 ? args[2] : (s["Password"] ?? "");
            Directory.CreateDirectory(DataDir);
            F.Register();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + DataDir);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var t = new Thread(() => new TdsSession(client).Run());
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
