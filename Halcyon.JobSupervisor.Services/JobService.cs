/*
 * Reads the job scheduler's own state over the spool socket provider: its clock, the running state
 * of its monitors and its list of job groups. Each read names the scheduler session through an SSN
 * parameter carrying the id that the base class's StartSession returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Halcyon.Data;
using Halcyon.Data.Helpers;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Repository;
using Halcyon.JobSupervisor.Services.Providers;
using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// The scheduler's own state: its clock (RTVTIME), its monitors (RTVMONSTS) and its job groups
	/// (LISTGRP).
	/// </summary>
	public class JobService : JobSupervisorServiceBase<JobGroup>
	{
		#region [====== Constructors ======]
		public JobService(String connectionString)
			: base(connectionString) {}
		#endregion

		#region [====== GetMapper ======]
		protected override IDataMapper<JobGroup, SpoolParameter> GetMapper()
		{
			return new JobGroupMapper();
		}
		#endregion

		#region [====== Stored Procedures ======]
		/// <summary>
		/// A single-entity select runs the same LISTGRP command as the list.
		/// </summary>
		protected override String GetSelect() { return GetSelectAll(); }

		protected override String GetSelectAll() { return "LISTGRP"; }
		#endregion

		/// <summary>
		/// The scheduler's clock: a date yyyyMMdd and a time HHmmss.
		/// </summary>
		public DateTime GetiSeriesTime(Int32 sessionId)
		{
			using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("RTVTIME", Connection))
			{
				// A plain-value parameter, so its DbType stays at the base default.
				command.AddParameter(new SpoolParameter("SSN", sessionId));

				// An empty reply throws DataException instead of giving a default time.
				if (!command.Read())
					throw new DataException("The server gave no time.");

				// The date and time fields are joined and parsed as one string with the invariant
				// culture. A field of the wrong length or with a non-digit throws FormatException,
				// and the result has DateTimeKind.Unspecified.
				return DateTime.ParseExact(command.DataReader.GetString(0) + command.DataReader.GetString(1), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			}
		}

		public MonitorState MonitorStates(Int32 sessionId)
		{
			// Only the first record is mapped, and the result is null when the server gives none.
			return RepositoryHelper<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolConnection, MonitorState, SpoolParameter>.SelectEntity("RTVMONSTS", Connection, new MonitorStateMapper(), FieldMappings.Read, ParamHelper.GetParams(new SpoolParameter("SSN", sessionId)));
		}

		public List<JobGroup> SelectAll(Int32 sessionId)
		{
			// POS is sent as the literal string *START. ToList turns the base's enumerable into
			// the List this method returns.
			return SelectEntities(GetSelectAll(), ParamHelper.GetParams(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("POS", DbType.String, "POS", "*START"))).ToList();
		}
	}
}
