// Stand-in for the maker's socket provider (Halcyon.Sockets.Provider): a command to the job
// scheduler. A subclass chooses the reader; ExecuteNonQuery and ExecuteScalar read a reply to its
// end, asking again while the server has more.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Halcyon.Sockets.Provider
{
    public abstract class SocketCommand : DbCommand
    {
        private readonly SocketParameterCollection parameters = new SocketParameterCollection();

        protected SocketCommand() { }

        protected SocketCommand(string commandText)
        {
            CommandText = commandText;
        }

        protected SocketCommand(string commandText, SocketConnection connection)
            : this(commandText)
        {
            Connection = connection;
        }

        protected SocketCommand(string commandText, SocketConnection connection, SocketTransaction transaction)
            : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public abstract DbDataReader CreateDataReader(DbConnection connection, string commandText, SocketParameterCollection parameters);

        /// <summary>
        /// This stub ignores the behavior argument, so flags such as
        /// CommandBehavior.CloseConnection, which in ADO.NET make closing the reader close the
        /// connection, have no effect here.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return CreateDataReader(Connection, CommandText, parameters);
        }

        public override int ExecuteNonQuery()
        {
            return ReadAll().Count;
        }

        public override object ExecuteScalar()
        {
            var records = ReadAll();
            return records.Count > 0 && records[0].Length > 0 ? records[0][0] : null;
        }

        private List<string[]> ReadAll()
        {
            var records = new List<string[]>();
            while (((SocketConnection)Connection).Execute(CommandText, parameters, records)) { }
            return records;
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SocketParameter();
        }

        public override void Cancel() { }

        public override void Prepare() { }
    }
}
