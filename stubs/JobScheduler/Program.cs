// Stand-in for the IBM i job scheduler, a server that runs other machines' jobs and cannot be had
// here. A console server on 127.0.0.1 that keeps a small schedule in memory, loaded from a data
// file, and answers the spool commands the services send (Scheduler.cs), and no others.
// Settings: JOBSCHEDULER_PORT (default 18900) and JOBSCHEDULER_DATA (default schedule.json beside
// the program), or the arguments --port N and --data FILE.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Halcyon.Sockets;

namespace JobScheduler
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(Setting(args, "--port", "JOBSCHEDULER_PORT", "18900"));
            string data = Setting(args, "--data", "JOBSCHEDULER_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schedule.json"));

            var scheduler = new Scheduler(Schedule.Load(data), DateTime.Now);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Job scheduler stand-in listening on 127.0.0.1:{0} with {1}", port, data);

            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, scheduler)) { IsBackground = true }.Start();
            }
        }

        private static string Setting(string[] args, string name, string variable, string fallback)
        {
            int i = Array.IndexOf(args, name);
            if (i >= 0 && i + 1 < args.Length)
                return args[i + 1];
            return Environment.GetEnvironmentVariable(variable) ?? fallback;
        }

        private static void Serve(TcpClient client, Scheduler scheduler)
        {
            using (client)
            {
                var encoding = new UTF8Encoding(false);
                var reader = new StreamReader(client.GetStream(), encoding);
                var writer = new StreamWriter(client.GetStream(), encoding) { NewLine = "\n", AutoFlush = true };
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.Write(scheduler.Answer(line));
                }
                catch (IOException) { }
            }
        }
    }
}
