/*
 * Builds a SQL Server connection string and uses it to check that a table can be queried. Each
 * subclass supplies the configuration entry name and the database name. GetConnectionString
 * prefers the matching entry in the application configuration. If there is none, it falls back to
 * a local instance with integrated security. TestConnection uses that string to open a connection
 * and run a one-row select, turning any failure into message text.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using Halcyon.Data.Infrastructure;

namespace Halcyon.Sql.Infrastructure
{
    public abstract class ConnectionStringSql : ConnectionStringBase
    {
        protected override string GetConnectionString(int connectionTimeout)
        {
            var connectionString = new SqlConnectionStringBuilder();

            // A missing configuration entry gives null here, which selects the local-instance
            // fallback below.
            var configConnection = ConfigurationManager.ConnectionStrings[GetConnectionStringName()];
            if (configConnection != null)
            {
                // The configured string is taken whole, so GetDatabaseName does not set the
                // catalog in this branch.
                connectionString.ConnectionString = configConnection.ConnectionString;
            }
            else
            {
                connectionString.DataSource = @".\HALCYON";
                connectionString.InitialCatalog = GetDatabaseName();
                connectionString.IntegratedSecurity = true;
            }

            // A negative value such as -1 keeps the builder's default connect timeout, while 0 or
            // more replaces it.
            if (connectionTimeout > -1)
            {
                connectionString.ConnectTimeout = connectionTimeout;
            }

            return connectionString.ToString();
        }

        public override string TestConnection(string tableName, int connectionTimeout)
        {
            var error = string.Empty;

            using (var connection = new SqlConnection(GetConnectionString(connectionTimeout)))
            {                
                try
                {
                    // The reader is opened and disposed at once, so success only means the query
                    // ran; no rows are read.
                    using(var command = new SqlCommand(string.Format("select top 1 * from {0}", tableName), connection)) 
                    {
                        connection.Open();
                        using (var dr = command.ExecuteReader())
                        {}
                    }
                }
                catch (SqlException sqlEx)
                {
                    // Each server error becomes "Message n: text", joined by newlines, so two
                    // errors give "Message 1: …\nMessage 2: …".
                    for (int i = 0; i < sqlEx.Errors.Count; i++)
                    {
                        error += (error == string.Empty ? string.Empty : "\n") +
                                 "Message " + (i + 1) + ": " + sqlEx.Errors[i].Message;
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }
            // An empty result means success; otherwise the text is prefixed with GetDatabaseName,
            // not the catalog in the connection string.
            return (error == string.Empty ? error : "\nDatabase: " + GetDatabaseName() + "\n" + error);            
        }
    }
}
