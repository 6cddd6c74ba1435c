/*
 * Binds the generic repository base to SQL Server ADO.NET types and to the UsersConnectionString
 * setting. Each security repository then supplies only its entity type, and all three constructors
 * pass their arguments straight to the base.
 */
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Sql;
using Halcyon.Sql.Repository;
using Halcyon.Security.Infrastructure;
using Halcyon.Data.Repository;
using Halcyon.Data.Entities;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Repository {
	public abstract class SecurityRepositoryBase<TEntity> : RepositoryBase<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, TEntity, SqlParameter, UsersConnectionString>, Interfaces.ISecurityRepositoryBase
		where TEntity : EntityBase, new() {

		public SecurityRepositoryBase() : base() { }

		public SecurityRepositoryBase(int connectionTimeout) : base(connectionTimeout) { }

		public SecurityRepositoryBase(UsersConnectionString connectionString, int connectionTimeout)
			: base(connectionString, connectionTimeout) { }
	}
}
