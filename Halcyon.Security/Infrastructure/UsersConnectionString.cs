using Halcyon.Sql.Infrastructure;

namespace Halcyon.Security.Infrastructure
{
    /// <summary>
    /// Users database connection
    /// </summary>
    public class UsersConnectionString : ConnectionStringSql
    {
        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        /// <returns></returns>
        protected override string GetDatabaseName()
        {
            return null; // get the initial db name from connection string            
        }

        /// <summary>
        /// Gets the name of the connection string, used to read from
        /// configuration files.
        /// </summary>
        /// <returns></returns>
        protected override string GetConnectionStringName()
        {
            return "UsersConnectionString";
        }
    }
}
