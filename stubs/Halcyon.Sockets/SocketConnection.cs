// Stand-in for the maker's socket provider (Halcyon.Sockets.Provider), which is not to be had: a
// connection to a job scheduler over TCP that speaks the spool wire format of SocketProtocol.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Halcyon.Sockets.Provider
{
    public class SocketConnection : DbConnection
    {
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;
        private ConnectionState state = ConnectionState.Closed;

        public SocketConnection() { }

        public SocketConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        /// <summary>
        /// The send timeout, in seconds.
        /// </summary>
        public override int ConnectionTimeout
        {
            get { return Builder.SendTimeout / 1000; }
        }

        public override string Database { get { return string.Empty; } }

        public override string DataSource { get { return Builder.Target; } }

        public override string ServerVersion { get { return string.Empty; } }

        public override ConnectionState State { get { return state; } }

        private SocketConnectionStringBuilder Builder
        {
            get { return new SocketConnectionStringBuilder(ConnectionString ?? string.Empty); }
        }

        public override void Open()
        {
            var builder = Builder;
            client = new TcpClient();
            if (!client.ConnectAsync(builder.Target, builder.Port).Wait(builder.SendTimeout))
            {
                client.Close();
                throw new TimeoutException(string.Format("No answer from {0}:{1}.", builder.Target, builder.Port));
            }
            client.ReceiveTimeout = builder.ReceiveTimeout;
            client.SendTimeout = builder.SendTimeout;
            var encoding = new UTF8Encoding(false);
            reader = new StreamReader(client.GetStream(), encoding);
            writer = new StreamWriter(client.GetStream(), encoding) { NewLine = "\n", AutoFlush = true };
            state = ConnectionState.Open;
        }

        /// <summary>
        /// This stub never raises StateChange on Open or Close, unlike the common ADO.NET
        /// providers.
        /// </summary>
        public override void Close()
        {
            if (client != null)
                client.Close();
            client = null;
            state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName) { }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SocketTransaction(this, isolationLevel);
        }

        /// <summary>
        /// This stub throws instead of returning a command, so CreateCommand cannot be used here;
        /// make a SocketCommand subclass and set its Connection.
        /// </summary>
        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException("Create the provider's own command.");
        }

        /// <summary>
        /// Sends the command with the parameters' current values and adds the records of the reply;
        /// true when the server has more to send. An error reply throws with the server's message.
        /// </summary>
        public bool Execute(string commandText, DbParameterCollection parameters, List<string[]> records)
        {
            if (state != ConnectionState.Open)
                Open();

            writer.WriteLine(SocketProtocol.Request(commandText, parameters.Cast<DbParameter>().Select(p =>
                new KeyValuePair<string, string>(p.ParameterName, p.Value == null || p.Value == DBNull.Value ? "" : Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)))));

            while (true)
            {
                var line = reader.ReadLine();
                if (line == null)
                    throw new IOException("The server closed the connection.");
                var fields = SocketProtocol.Split(line);
                switch (fields[0])
                {
                    case "R":
                        records.Add(fields.Skip(1).ToArray());
                        break;
                    case "E":
                        return false;
                    case "M":
                        return true;
                    case "X":
                        throw new DataException(fields.Length > 1 ? fields[1] : "The server refused the command.");
                    default:
                        throw new IOException("Unexpected reply: " + line);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
