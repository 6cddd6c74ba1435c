using System;
using Halcyon.Data.Infrastructure;
using Halcyon.Sockets;
using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services.Providers
{
    /// <summary>
    /// A device's socket connection string; a timeout given when it is rendered replaces the send
    /// timeout the device set.
    /// </summary>
    public class SpoolConnectionString : ConnectionStringBase
    {
        private readonly string connectionString;

        public SpoolConnectionString()
            : this(string.Empty)
        { }

        public SpoolConnectionString(string connectionString)
        {
            this.connectionString = connectionString;
        }

        protected override string GetConnectionString(int connectionTimeout)
        {
            var builder = new SocketConnectionStringBuilder(connectionString);

            if (connectionTimeout > -1)
                builder.SendTimeout = connectionTimeout;

            return builder.ToString();
        }

        protected override string GetConnectionStringName()
        {
            return "SpoolConnectionString";
        }

        protected override string GetDatabaseName()
        {
            return null;
        }

        /// <summary>
        /// Opens a connection to the device; the table name has no meaning here.
        /// </summary>
        public override string TestConnection(string tableName, int connectionTimeout)
        {
            try
            {
                using (var connection = new SpoolConnection(GetConnectionString(connectionTimeout)))
                    connection.Open();
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
