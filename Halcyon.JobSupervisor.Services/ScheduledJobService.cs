/*
 * Runs scheduled-job operations against a job-supervisor server through socket-based
 * stored-procedure commands. Each public method builds a SpoolParameter list that starts with the
 * session id. It then either reads rows through StoredProcCommand or RepositoryHelper and maps
 * them to entities, or calls ExecuteNonQuery to change state. Dates are sent as yyyyMMdd strings
 * and times as HHmmss, or HHmm for inserts. In the methods with their own try blocks, a
 * TimeoutException is rethrown without wrapping and any other exception is wrapped in a
 * DataException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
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
	/// Only the select hooks name procedures; the delete, insert and update hooks throw
	/// NotSupportedException, so any base path that asks for them fails with that exception.
	/// </summary>
	public class ScheduledJobService : JobSupervisorServiceBase<ScheduledJobsList>, IScheduledJobService
	{
		#region [====== Constructors ======]
		public ScheduledJobService() {}

		public ScheduledJobService(Int32 connectionTimeout)
			: base(connectionTimeout) {}

		public ScheduledJobService(String connectionString)
			: base(connectionString) {}

		public ScheduledJobService(SpoolConnectionString connectionString, Int32 connectionTimeout)
			: base(connectionString, connectionTimeout) {}
		#endregion

		#region [====== GetMapper ======]
		/// <summary>
		/// A new ScheduledJobGroupMapper is built on every call with a fixed iSeriesOffset of minus
		/// six hours; SelectJobsList calls this once for each row it reads.
		/// </summary>
		protected override IDataMapper<ScheduledJobsList, SpoolParameter> GetMapper()
		{
			return new ScheduledJobGroupMapper
			{
				iSeriesOffset = new TimeSpan(-6, 0, 0)
			};
			
		}
		#endregion

		#region [====== Stored Procedures ======]
		protected override String GetDelete()
		{
			throw new NotSupportedException();
		}

		protected override String GetInsert()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// RTVSCH serves both SelectEntity and SelectJobsList.
		/// </summary>
		protected override String GetSelect()
		{
			return "RTVSCH";
		}

		protected override String GetSelectAll()
		{
			return "LISTCMDLOG";
		}

		protected override String GetUpdate()
		{
			throw new NotSupportedException();
		}
		#endregion

		#region [====== Select All ======]
		public ScheduledJobsList SelectAll(Int32 sessionId, UInt32 sessionNo)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("POS", DbType.String, "POS", "*START"),
				new SpoolParameter("SWPSSN", DbType.UInt32, ParameterDirection.InputOutput),
				new SpoolParameter("RECS", DbType.Int32, ParameterDirection.Output)
			);

			parameters[2].SourceColumn = "SWPSSN";
			parameters[2].Value = sessionNo;

			return null;
		}
		#endregion

		#region [====== Select Entity ======]
		/// <summary>
		/// Forecast is sent as "Y" or "N", and the rows are read and mapped by the base
		/// SelectEntity using this class's select procedure.
		/// </summary>
		public ScheduledJobsList SelectEntity(Int32 sessionId, DateTime date, Boolean forecast)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("DATE", DbType.String, "DATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("FORECAST", DbType.String, "FORECAST", (forecast) ? "Y" : "N")
			);

			return SelectEntity(GetSelect(), parameters);
		}
		#endregion

		#region [====== Select Jobs List ======]
		public ScheduledJobsList SelectJobsList(Int32 sessionId, DateTime date, Boolean forecast)
		{
			ScheduledJobsList entity = null;
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("DATE", DbType.String, "DATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("FORECAST", DbType.String, "FORECAST", (forecast) ? "Y" : "N")
			);

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>(GetSelect(), Connection))
				{
					foreach (DbParameter parameter in parameters)
					{
						command.AddParameter(parameter);
					}

                    // Rows are folded into one list: the first row creates the entity and each
                    // later row is merged into it through the two-argument MapFields, so a call
                    // that reads no rows returns null.
                    while (command.Read())
					{
						if (entity == null)
							entity = GetMapper().MapFields(command.DataReader, FieldMappings.Read);
						else
							entity = GetMapper().MapFields(entity, command.DataReader, FieldMappings.Read);

						command.Parameters["DATE"].Value = "0";
					}

					return entity;
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				// Here the requested date fills the second slot of the error message.
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(ScheduledJobsList).Name, date), e);
			}
			
		}
		#endregion

		#region [====== Month Total ======]
		/// <summary>
		/// Returns one DaySummary per row that RTVSUMMARY yields for the session and date.
		/// </summary>
		public List<DaySummary> MonthSummary(Int32 sessionId, DateTime date)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("DATE", DbType.String, "DATE", String.Format("{0:yyyyMMdd}", date))
			);

			return RepositoryHelper<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolConnection, DaySummary, SpoolParameter>.SelectEntities("RTVSUMMARY", Connection, new DaySummaryMapper(), FieldMappings.Read, parameters).ToList();
		}
		#endregion

		#region [====== Release ======]
		/// <summary>
		/// Shared by the hold, release, end and omit wrappers below, which differ only in the OP
		/// code. A jobSequence above zero targets one job through the SEQ parameter, while zero or
		/// a negative value leaves SEQ out; the group wrappers pass 0. Example: HoldJob(s, d, "G",
		/// 3) sends SSN, SCHDATE, SCHTIME, GROUP, OP "*HLD" and SEQ 3, while HoldJobGroup(s, d,
		/// "G") sends only the first five.
		/// </summary>
		public void VaryStatus(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence, String operation)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", String.Format("{0:HHmmss}", date)),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("OP", DbType.String, "OP", operation)
			);

			if (jobSequence > 0)
				parameters.Add(new SpoolParameter("SEQ", DbType.Int16, "SEQ", jobSequence));

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("VRYSTS", Connection))
				{
					foreach (DbParameter parameter in parameters)
						command.AddParameter(parameter);
					
					command.ExecuteNonQuery();
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				// The group name fills the second slot of the error message.
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(ScheduledJobsList).Name, groupName), e);
			}
		}

		public void HoldJobGroup(Int32 sessionId, DateTime date, String groupName) { VaryStatus(sessionId, date, groupName, 0, "*HLD");}
		public void HoldJob(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence) { VaryStatus(sessionId, date, groupName, jobSequence, "*HLD");}

		public void ReleaseJobGroup(Int32 sessionId, DateTime date, String groupName) { VaryStatus(sessionId, date, groupName, 0, "*RLS"); }
		public void ReleaseJob(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence) { VaryStatus(sessionId, date, groupName, jobSequence, "*RLS");}

		public void EndJobGroup(Int32 sessionId, DateTime date, String groupName) { VaryStatus(sessionId, date, groupName, 0, "*END");}
		public void EndJob(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence) { VaryStatus(sessionId, date, groupName, jobSequence, "*END");}

		public void OmitJob(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence) { VaryStatus(sessionId, date, groupName, jobSequence, "*OMIT");}
		#endregion

		#region [====== Insert ======]
		/// <summary>
		/// When jobDate is DateTime.MinValue, the job is added for "*TODAY" at "*NOW", and IGNCND
		/// carries ignoreConditions as "Y" or "N". For any other date, the explicit date and an
		/// HHmm time are sent, and ignoreConditions is not passed at all.
		/// </summary>
		public void Insert(Int32 sessionId, String groupName, DateTime jobDate, Boolean ignoreConditions)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("DATE", DbType.String, "DATE", (jobDate != DateTime.MinValue) ? String.Format("{0:yyyyMMdd}", jobDate) : "*TODAY"),
				new SpoolParameter("TIME", DbType.String, "TIME", (jobDate != DateTime.MinValue) ? String.Format("{0:HHmm}", jobDate) : "*NOW")
			);

			if (jobDate == DateTime.MinValue)
				parameters.Add(new SpoolParameter("IGNCND", DbType.String, "IGNCND", (ignoreConditions) ? "Y" : "N"));

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("ADDSCH", Connection))
				{
					foreach (DbParameter parameter in parameters)
						command.AddParameter(parameter);

					command.ExecuteNonQuery();
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(ScheduledJobsList).Name, groupName), e);
			}
		}
		#endregion

		#region [====== Job Schedule ======]
		/// <summary>
		/// Lists one group's schedules from the start of the server's list: POS is "*START", and
		/// SCHDATE and SCHTIME are zero-filled strings instead of a real date.
		/// </summary>
		public List<JobSchedule> JobSchedules(Int32 sessionId, String groupName)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("POS", DbType.String, "POS", "*START"),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", "00000000"),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", "000000")
			);

			return RepositoryHelper<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolConnection, JobSchedule, SpoolParameter>.SelectEntities("RTVGRPSCH", Connection, new JobScheduleMapper(), FieldMappings.Read, parameters).ToList();
		}
		#endregion

		#region [====== Peg Inquiry Messages ======]
		public JobInquiryMessage MessageDetails(Int32 sessionId, String groupName, DateTime jobDate)
		{
			// The group-level form passes 0, so the JOB parameter is left out below.
			return MessageDetails(sessionId, groupName, 0, jobDate);
		}
		
		public JobInquiryMessage MessageDetails(Int32 sessionId, String groupName, Int32 jobSeq, DateTime jobDate)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", String.Format("{0:yyyyMMdd}", jobDate)),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", String.Format("{0:HHmmss}", jobDate))
			);

			// Here JOB is sent as UInt16, and only when jobSeq is positive; zero or a negative
			// value leaves it out.
			if (jobSeq > 0)
				parameters.Add(new SpoolParameter("JOB", DbType.UInt16, "JOB", jobSeq));

			return RepositoryHelper<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolConnection, JobInquiryMessage, SpoolParameter>.SelectEntity("RTVMSG", Connection, new JobInquiryMessageMapper(), FieldMappings.Read, parameters);
		}
		#endregion

		#region [====== Override Conditions ======]
		/// <summary>
		/// Each dictionary entry appends a COND and STS pair after the five fixed parameters, in
		/// the dictionary's enumeration order, so several parameters share those names. Example:
		/// {'A': true, 'B': false} appends COND 'A', STS "Y", COND 'B', STS "N". An empty
		/// dictionary sends only the fixed five.
		/// </summary>
		public void OverrideCondition(
			Int32 sessionId, 
			DateTime date, 
			String groupName, 
			Int32 jobSequence, 
			Dictionary<Char, Boolean> conditions)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", String.Format("{0:HHmmss}", date)),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("JOB", DbType.Int16, "JOB", jobSequence)
			);
			
			foreach (Char code in conditions.Keys)
			{
				parameters.Add(new SpoolParameter("COND", DbType.String, "COND", code));
				parameters.Add(new SpoolParameter("STS", DbType.String, "STS", (conditions[code])?"Y":"N"));
			}

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("OVRCOND", Connection))
				{
					foreach (DbParameter parameter in parameters)
						command.AddParameter(parameter);

					command.ExecuteNonQuery();
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(ScheduledJobsList).Name, groupName), e);
			}
		}
		#endregion

		#region [====== Send Replies ======]
		/// <summary>
		/// Sends the reply text to one job through SNDRPY; the reply string is passed on exactly as
		/// given.
		/// </summary>
		public void SendReply(
			Int32 sessionId,
			DateTime date,
			String groupName,
			Int32 jobSequence,
			string reply)
		{
            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", String.Format("{0:HHmmss}", date)),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("JOB", DbType.Int16, "JOB", jobSequence),
				new SpoolParameter("RPY", DbType.String, "RPY", reply)
			);

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("SNDRPY", Connection))
				{
					foreach (DbParameter parameter in parameters)
						command.AddParameter(parameter);

					command.ExecuteNonQuery();
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(ScheduledJobsList).Name, groupName), e);
			}
		}
		#endregion

		#region [====== Return job conditions ======]
		public JobCondition[] RetrieveJobConditions(Int32 sessionId, DateTime date, String groupName)
		{
			// Passes 0 for jobSequence, but unlike MessageDetails, the JOB parameter is still
			// sent, with the value 0.
			return RetrieveJobConditions(sessionId, date, groupName, 0);
		}

		public JobCondition[] RetrieveJobConditions(Int32 sessionId, DateTime date, String groupName, Int32 jobSequence)
		{
			JobConditions entity = null;

            List<DbParameter> parameters = ParamHelper.GetParams
			(
				new SpoolParameter("SSN", sessionId),
				new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", String.Format("{0:yyyyMMdd}", date)),
				new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", String.Format("{0:HHmmss}", date)),
				new SpoolParameter("GROUP", DbType.String, "GROUP", groupName),
				new SpoolParameter("JOB", DbType.Int16, "JOB", jobSequence)
			);

			try
			{
				using (StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter> command = new StoredProcCommand<SocketDataAdapter, SpoolCommandWrapper, SpoolCommand, SpoolParameter>("RTVCOND", Connection))
				{
					foreach (DbParameter parameter in parameters)
					{
						command.AddParameter(parameter);
					}

					// Rows are merged into a single JobConditions, as in SelectJobsList, and the
					// mapper is disposed once all rows are read; only the merged conditions array
					// is returned.
					using (JobConditionMapper mapper = new JobConditionMapper())
					{
						while (command.Read())
						{
							if (entity == null)
								entity = mapper.MapFields(command.DataReader, FieldMappings.Read);
							else
								entity = mapper.MapFields(entity, command.DataReader, FieldMappings.Read);
						}
					}
					
					// If the procedure returns no rows, entity is still null, so this throws and
					// the catch turns it into a DataException.
					return entity.conditions;
				}
			}
			catch (TimeoutException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new DataException(String.Format(Strings.Data.Repository.ErrorSelecting, typeof(JobCondition).Name, groupName), e);
			}

			
		}
		#endregion

	}
}
