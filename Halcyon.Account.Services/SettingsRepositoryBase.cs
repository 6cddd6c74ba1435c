/*
 * Fixes the generic repository base to SQL Server ADO.NET types and the settings connection
 * string, so a settings entity repository such as DeviceService only supplies its mapper and
 * procedure names; constructors pass straight through.
 */
using System.Data.SqlClient;
using Halcyon.Account.Services.Infrastructure;
using Halcyon.Data.Entities;
using Halcyon.Data.Repository;
using Halcyon.Sql.Repository;


namespace Halcyon.Account.Services
{
    public abstract class SettingsRepositoryBase<TEntity> : RepositoryBase<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, TEntity, SqlParameter, SettingsConnectionString>
        where TEntity : EntityBase, new()
    {
        public SettingsRepositoryBase() {}

        public SettingsRepositoryBase(int connectionTimeout) : base(connectionTimeout) {}

        public SettingsRepositoryBase(SettingsConnectionString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout) {}
    }
}
