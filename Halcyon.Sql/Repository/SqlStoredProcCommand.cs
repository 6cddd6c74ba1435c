/*
 * Binds the generic stored procedure command to SQL Server's adapter, command wrapper, command and
 * parameter types.
 */
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Data.Repository;

namespace Halcyon.Sql.Repository
{
    public class SqlStoredProcCommand : StoredProcCommand<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlParameter>
    {
        public SqlStoredProcCommand()
        {}

        public SqlStoredProcCommand(string storedProc, DbConnection connection)
            : base(storedProc, connection)
        {}

    }
}
