// Stand-in for the maker's socket provider (Halcyon.Sockets.Provider): the scheduler has no
// transactions, so commit and rollback do nothing.
using System.Data;
using System.Data.Common;

namespace Halcyon.Sockets.Provider
{
    public class SocketTransaction : DbTransaction
    {
        private readonly SocketConnection connection;
        private readonly IsolationLevel isolationLevel;

        public SocketTransaction(SocketConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }
        public override void Commit() { }
        public override void Rollback() { }
    }
}
