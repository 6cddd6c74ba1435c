/*
 * Names the settings database and the configured connection string entry for the SQL
 * connection-string base.
 */
using Halcyon.Sql.Infrastructure;


namespace Halcyon.Account.Services.Infrastructure
{
    public class SettingsConnectionString : ConnectionStringSql
    {
        protected override string GetDatabaseName()
        {
            return "AuthoritySwapper.Settings";
        }
        
        protected override string GetConnectionStringName()
        {
            return "SettingsConnectionString";
        }
    }
}
