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

    /// <summary>The manager App.config names; counts the managers made.</summary>
    public class CountingConnectionManager<TConnection, TString> : ConnectionManagerBase<TConnection, TString>
        where TConnection : DbConnection, new()
        where TString : ConnectionStringBase, new()
    {
        public static int Created;

        public CountingConnectionManager(TString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout)
        {
            Created++;
        }

        protected override void DisposeConnection() { }

        private TConnection connection;

        protected override TConnection GetConnection(string connectionString)
        {
            return connection ?? (connection = new TConnection { ConnectionString = connectionString });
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
        protected override Halcyon.Data.Interfaces.IDataMapper<Row, SqlParameter> GetMapper() { return null; }
        protected override string GetDelete() { return null; }
        protected override string GetInsert() { return null; }
        protected override string GetSelect() { return null; }
        protected override string GetSelectAll() { return null; }
        protected override string GetUpdate() { return null; }
    }

    public class RepositoryTests
    {
        [Fact]
        public void RepositoryTakesTheConnectionManagerNamedInConfiguration()
        {
            int before = CountingConnectionManager<SqlConnection, TestConnectionString>.Created;
            using (var repository = new DeviceLikeRepository(7))
            {
                var connection = repository.Open();
                Assert.Same(connection, repository.Open());

                Assert.Equal(before + 1, CountingConnectionManager<SqlConnection, TestConnectionString>.Created);
                Assert.Equal(7, connection.ConnectionTimeout);
            }
        }

        [Fact]
        public void ACommandGivesEitherAnAdapterOrAReaderNotBoth()
        {
            using (var connection = new SqlConnection())
            using (var command = new SqlStoredProcCommand("spSelectDevices", connection))
            {
                Assert.Same(command.DataAdapter, command.DataAdapter);

                var error = Assert.Throws<DataException>(() => command.DataReader);
                Assert.StartsWith("The data reader is in use and cannot fill an adapter.", error.Message);
            }
        }
    }
}
