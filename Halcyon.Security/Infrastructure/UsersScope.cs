using System.Data.SqlClient;
using Halcyon.Data.Infrastructure;

namespace Halcyon.Security.Infrastructure
{
    /// <summary>
    /// Users connection scope
    /// </summary>
    public class UsersScope : ConnectionScope<SqlConnection, UsersConnectionString>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersScope"/> class.
        /// </summary>
        public UsersScope()
            : base()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersScope"/> class.
        /// </summary>
        /// <param name="connectionTimeout">The connection timeout.</param>
        public UsersScope(int connectionTimeout)
            : base(connectionTimeout)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersScope"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionTimeout">The connection timeout.</param>
        public UsersScope(UsersConnectionString connectionString, int connectionTimeout)
            : base(connectionString, connectionTimeout)
        {}
    }
}
