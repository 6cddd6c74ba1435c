/*
 * Test doubles for the data layer, with two tests that use them. CountingConnectionManager creates
 * one connection per manager, tags its connection string with an Application Name and then hands
 * back that same connection. DeviceLikeRepository exposes its Connection and nothing else. The
 * first test runs OpenTwice through OwnDomain.Run and receives the connection string, the timeout
 * and whether a second Open gave the same connection. The second test checks that a
 * stored-procedure command hands out one adapter and then refuses its reader.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Data.Infrastructure;
using Halcyon.Data.Repository;
using Halcyon.Sql.Infrastructure;
using Halcyon.Sql.Repository;
using Xunit;

namespace Backend.Tests.Data
{
    public class TestConnectionString : ConnectionStringSql
    {
        protected override string GetDatabaseName() { return "Tests"; }
        protected override string GetConnectionStringName() { return "TestConnectionString"; }
    }

    /// <summary>The manager App.config names; it marks the connections it makes.</summary>
    public class CountingConnectionManager<TConnection, TString> : ConnectionManagerBase<TConnection, TString>
        where TConnection : DbConnection, new()
        where TString : ConnectionStringBase, new()
    {
        public CountingConnectionManager(TString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout) { }

        protected override void DisposeConnection() { }

        private TConnection connection;

        protected override TConnection GetConnection(string connectionString)
        {
            // The first call builds and caches the connection, so later calls return that object
            // whatever string they pass; for a string "X" the connection gets "X;Application
            // Name=CountingConnectionManager".
            return connection ?? (connection = new TConnection { ConnectionString = connectionString + ";Application Name=CountingConnectionManager" });
        }
    }

    public class Row : Halcyon.Data.Entities.EntityBase
    {
        public override void UpdateId(object value) { }
        public override string ToString() { return "row"; }
        public override object Clone() { return new Row(); }
    }

    public class DeviceLikeRepository : RepositoryBase<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, Row, SqlParameter, TestConnectionString>
    {
        public DeviceLikeRepository(int timeout) : base(timeout) { }
        public SqlConnection Open() { return Connection; }
        /// <summary>
        /// These overrides return null because the repository is used only for its Connection.
        /// </summary>
        protected override Halcyon.Data.Interfaces.IDataMapper<Row, SqlParameter> GetMapper() { return null; }
        protected override string GetDelete() { return null; }
        protected override string GetInsert() { return null; }
        protected override string GetSelect() { return null; }
        protected override string GetSelectAll() { return null; }
        protected override string GetUpdate() { return null; }
    }

    public class RepositoryTests
    {
        private static object OpenTwice()
        {
            using (var repository = new DeviceLikeRepository(7))
            {
                var connection = repository.Open();
                // Returns strings only: the connection string, the timeout of 7 passed to the
                // repository, and whether a second Open gave the same connection object.
                return new[] { connection.ConnectionString, connection.ConnectionTimeout.ToString(), (connection == repository.Open()).ToString() };
            }
        }

        [Fact]
        public void RepositoryTakesTheConnectionManagerNamedInConfiguration()
        {
            var opened = Backend.Tests.Support.OwnDomain.Run<string[]>(OpenTwice);

            Assert.Contains("Application Name=CountingConnectionManager", opened[0]);
            Assert.Equal("7", opened[1]);
            Assert.Equal("True", opened[2]);
        }

        [Fact]
        public void ACommandGivesEitherAnAdapterOrAReaderNotBoth()
        {
            using (var connection = new SqlConnection())
            using (var command = new SqlStoredProcCommand("spSelectDevices", connection))
            {
                // Reading the property twice must give the same adapter instance.
                Assert.Same(command.DataAdapter, command.DataAdapter);

                // Once the adapter has been taken, asking for the reader throws DataException.
                // StartsWith allows more text after the fixed message.
                var error = Assert.Throws<DataException>(() => command.DataReader);
                Assert.StartsWith("The data reader is in use and cannot fill an adapter.", error.Message);
            }
        }
    }
}
