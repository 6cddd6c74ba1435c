// Stand-in for the maker's socket provider (Halcyon.Sockets), which is not to be had: the
// connection string of a scheduler device. Timeouts are in milliseconds. Pooling is kept in the
// string but not done: each Open makes its own connection.
using System;
using System.Data.Common;

namespace Halcyon.Sockets
{
    public class SocketConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SocketConnectionStringBuilder() { }

        public SocketConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Target { get { return Get("Target", ""); } set { this["Target"] = value; } }
        public int Port { get { return Convert.ToInt32(Get("Port", "0")); } set { this["Port"] = value; } }
        public int ReceiveTimeout { get { return Convert.ToInt32(Get("ReceiveTimeout", "15000")); } set { this["ReceiveTimeout"] = value; } }
        public int SendTimeout { get { return Convert.ToInt32(Get("SendTimeout", "20000")); } set { this["SendTimeout"] = value; } }
        public bool UsePool { get { return Convert.ToBoolean(Get("UsePool", "False")); } set { this["UsePool"] = value; } }
        public int MaxPoolSize { get { return Convert.ToInt32(Get("MaxPoolSize", "10")); } set { this["MaxPoolSize"] = value; } }
        public int MinPoolSize { get { return Convert.ToInt32(Get("MinPoolSize", "2")); } set { this["MinPoolSize"] = value; } }

        private string Get(string key, string fallback)
        {
            return TryGetValue(key, out object value) ? Convert.ToString(value) : fallback;
        }
    }
}
