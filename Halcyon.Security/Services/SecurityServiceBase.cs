/*
 * Fixes the generic service base to SQL Server types and UsersConnectionString for the security
 * services.
 */
using System.Data.SqlClient;
using Halcyon.Data.Services;
using Halcyon.Data;
using Halcyon.Data.Entities;
using Halcyon.Data.Repository;
using Halcyon.Sql.Repository;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Repository;

namespace Halcyon.Security.Services {
	/// <summary>
	/// The repository constraint uses the same type arguments as SecurityRepositoryBase, so any
	/// repository built on it qualifies.
	/// </summary>
	public abstract class SecurityServiceBase<TEntity, TRepository> : ServiceBase<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, TEntity, SqlParameter, TRepository, UsersConnectionString>
		where TEntity : EntityBase, new()
		where TRepository : RepositoryBase<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, TEntity, SqlParameter, UsersConnectionString>
	{
		#region Contructors

		public SecurityServiceBase(TRepository repository)
			: base(repository) { }

		public SecurityServiceBase(Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, TRepository repository)
			: base(validationDictionary, repository) { }
		#endregion Constructors
	}
}
