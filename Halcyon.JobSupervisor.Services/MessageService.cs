/*
 * Reads job message log entries through the spool provider. Each query method builds named
 * parameters and passes them, with a command name, to the base class's selection helpers. This
 * class supplies the mapper that turns results into JobMessage objects. It also supplies the
 * command text, which is the same for single and list queries. Both query methods send the session
 * id as the SSN parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data.Helpers;
using Halcyon.Data.Interfaces;
using Halcyon.JobSupervisor.Services.Providers;

namespace Halcyon.JobSupervisor.Services {
    public class MessageService : JobSupervisorServiceBase<JobMessage>, IMessageService {
        #region Constructors/Destructor

        public MessageService() {
        }

        public MessageService(int connectionTimeout) : base(connectionTimeout) {
        }

        public MessageService(string connectionString) : base(connectionString) {
        }

        public MessageService(SpoolConnectionString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout) {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Supplies the mapper the base class uses for JobMessage results read with SpoolParameter
        /// parameters.
        /// </summary>
        protected override IDataMapper<JobMessage, SpoolParameter> GetMapper() {
            return new MessageMapper();
        }

        /// <summary>
        /// Single-entity selects reuse the list command, so SelectEntity also runs LISTMSGLOG, but
        /// with a different parameter set.
        /// </summary>
        protected override string GetSelect() {
            return GetSelectAll();
        }

        protected override string GetSelectAll() {
            return "LISTMSGLOG ";
        }

        /// <summary>
        /// Starts the listing at "*START" and splits scheduleDate into an eight-digit yyyyMMdd date
        /// and a six-digit 24-hour HHmmss time. RECS is declared as an Int32 output parameter but
        /// is not read here.
        /// </summary>
        public IEnumerable<JobMessage> SelectAll(int sessionId, DateTime scheduleDate, string group) {
            List<DbParameter> parameters = ParamHelper.GetParams(
                new SpoolParameter("SSN", sessionId),
                new SpoolParameter("POS", DbType.String, "POS", "*START"),
                new SpoolParameter("SCHDATE", DbType.String, "SCHDATE", scheduleDate.ToString("yyyyMMdd")),
                new SpoolParameter("SCHTIME", DbType.String, "SCHTIME", scheduleDate.ToString("HHmmss")),
                new SpoolParameter("GROUP", DbType.String, "GROUP", group),
                new SpoolParameter("RECS", DbType.Int32, ParameterDirection.Output));

            return SelectEntities(GetSelectAll(), parameters);

        }

        /// <summary>
        /// Sends the date alone in yyyyMMdd form, with no time, and sends forecast as "Y" or "N".
        /// </summary>
        public JobMessage SelectEntity(int sessionId, DateTime date, bool forecast) {
            List<DbParameter> parameters = ParamHelper.GetParams(
                    new SpoolParameter("SSN", sessionId),
                    new SpoolParameter("DATE", DbType.String, "DATE", string.Format("{0:yyyyMMdd}", date)),
                    new SpoolParameter("FORECAST", DbType.String, "FORECAST", forecast ? "Y" : "N"));

            return base.SelectEntity(GetSelect(), parameters);
        }
        #endregion
    }
}
