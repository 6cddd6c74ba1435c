using System;
using System.Data;
using System.Data.Common;
using Halcyon.Data.Entities;
using Halcyon.Data.Repository;
using Halcyon.JobSupervisor.Services.Providers;
using Halcyon.JobSupervisor.Services.Providers.DTOs;
using Halcyon.Security.DTOs;
using Halcyon.Sockets.Provider;
using Halcyon.Web.Services;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// Base of the services that talk to the job scheduler through the spool socket provider; it
	/// also opens and closes the scheduler sessions every other command names.
	/// </summary>
	public abstract class JobSupervisorServiceBase<TEntity>
		: RepositoryBase<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolConnection, TEntity, SpoolParameter, SpoolConnectionString>, IJobSupervisorServiceBase
		where TEntity : EntityBase, new()
	{
		#region [====== Constructors ======]
		public JobSupervisorServiceBase() {}

		public JobSupervisorServiceBase(Int32 connectionTimeout)
			: base(connectionTimeout) {}

		public JobSupervisorServiceBase(String connectionString)
			: base(new SpoolConnectionString(connectionString), -1) {}

		public JobSupervisorServiceBase(SpoolConnectionString connectionString, Int32 connectionTimeout)
			: base(connectionString, connectionTimeout) {}
		#endregion

		#region [====== Stored Procedures ======]
		/// <summary>
		/// The scheduler has no plain insert, update or delete; a service that has one names it.
		/// </summary>
		protected override String GetDelete() { throw new NotSupportedException(); }

		protected override String GetInsert() { throw new NotSupportedException(); }

		protected override String GetUpdate() { throw new NotSupportedException(); }
		#endregion

		#region [====== Signed-on Session ======]
		/// <summary>
		/// The scheduler session of the signed-on user, or null before sign-on.
		/// </summary>
		public static SpoolSession GetUserSession()
		{
			return WebUserServiceBase<DummyAction, ActionList<DummyAction>, SpoolSession, SpoolUserState>.GetUserSession();
		}
		#endregion

		#region [====== Sessions ======]
		/// <summary>
		/// Signs on to the scheduler (STRSSN); its one record holds the session id, the default
		/// template, Y when that template is mandatory, and the time zone name.
		/// </summary>
		public SessionInfo StartSession(String systemName, String sessionKey, String userName, String password)
		{
			using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("STRSSN", Connection))
			{
				command.AddParameter(new SpoolParameter("SYSTEM", DbType.String, "SYSTEM", systemName));
				command.AddParameter(new SpoolParameter("KEY", DbType.String, "KEY", sessionKey));
				command.AddParameter(new SpoolParameter("USER", DbType.String, "USER", userName));
				command.AddParameter(new SpoolParameter("PWD", DbType.String, "PWD", password));

				if (!command.Read())
					throw new DataException("The server started no session.");

				DbDataReader record = command.DataReader;
				return new SessionInfo
				{
					SessionId = record.GetInt32(0),
					DefaultTemplate = record.GetString(1),
					MandatoryTemplate = record.GetString(2) == "Y",
					TimeZoneName = record.GetString(3)
				};
			}
		}

		/// <summary>
		/// Signs off from the scheduler (ENDSSN).
		/// </summary>
		public void StopSession(Int32 sessionId)
		{
			using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("ENDSSN", Connection))
			{
				command.AddParameter(new SpoolParameter("SSN", sessionId));
				command.ExecuteNonQuery();
			}
		}
		#endregion
	}
}
