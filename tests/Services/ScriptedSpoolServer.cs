/*
 * Serves a fixed script of replies over TCP so that service code can be tested against it. The
 * constructor starts Serve in the background, and Serve takes one connection at a time. Every line
 * a client sends is recorded in Requests and answered with the next queued reply, one line per
 * string, and the queue is shared across connections. Dispose stops the listener, and the
 * exception this raises inside Serve ends it quietly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Halcyon.Sockets;

namespace Backend.Tests.Services
{
    /// <summary>
    /// A listener on 127.0.0.1 that answers each request line with the next scripted reply and
    /// keeps the requests it got.
    /// </summary>
    public sealed class ScriptedSpoolServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, and ConnectionString reads the one it chose
        /// from LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Queue<string[]> replies;
        public readonly List<string> Requests = new List<string>();

        public ScriptedSpoolServer(params string[][] replies)
        {
            this.replies = new Queue<string[]>(replies);
            listener.Start();
            Task.Run(Serve);
        }

        public string ConnectionString
        {
            get
            {
                return new SocketConnectionStringBuilder { Target = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port, ReceiveTimeout = 5000, SendTimeout = 5000 }.ToString();
            }
        }

        private async Task Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = await listener.AcceptTcpClientAsync())
                    {
                        var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                        // The writer uses UTF-8 without a byte order mark, \n line ends and
                        // AutoFlush, so each reply reaches the client as soon as it is written.
                        var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lock (Requests) Requests.Add(line);
                            // Once the script is used up, each further request gets an X error
                            // line.
                            foreach (var reply in replies.Count > 0 ? replies.Dequeue() : new[] { "X\tunscripted" })
                                writer.WriteLine(reply);
                        }
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        public static string Record(params string[] fields)
        {
            var line = new StringBuilder("R");
            foreach (var field in fields)
                line.Append('\t').Append(SocketProtocol.Escape(field));
            return line.ToString();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
