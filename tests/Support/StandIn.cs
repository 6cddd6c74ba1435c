/*
 * Starts a repository program for the tests and waits until it listens on its port. Root finds the
 * repository folder that relative paths are run from, and Dispose ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Backend.Tests.Support
{
    /// <summary>
    /// A program of the repository started for the tests, stopped with them.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public static string Root
        {
            get
            {
                var folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(folder, "Backend.slnx")))
                    folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
                return folder;
            }
        }

        public StandIn(string fileName, string arguments, int port)
        {
            process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, WorkingDirectory = Root });
            for (var deadline = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException) when (DateTime.Now < deadline && !process.HasExited) { }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
