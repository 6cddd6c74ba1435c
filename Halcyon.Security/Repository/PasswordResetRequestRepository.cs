/*
 * Stores and fetches password reset requests through stored procedures. The base repository
 * supplies the shared plumbing. Listing and updating throw NotSupportedException, so this
 * repository inserts requests, fetches them by request id and deletes them. Insert skips the
 * mapper and binds the four columns on a SqlStoredProcCommand over the base Connection, wrapping
 * any failure in a DataException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Halcyon.Security.Entities;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Mappers;

using Halcyon.Data;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Helpers;

using Halcyon.Sql.Repository;

using Halcyon.Misc;

namespace Halcyon.Security.Repository
{
    public class PasswordResetRequestRepository : SecurityRepositoryBase<PasswordResetRequest>, IPasswordResetRequestRepository
    {
        public PasswordResetRequestRepository() { }

        public PasswordResetRequestRepository(Int32 connectionTimeout) : base(connectionTimeout) { }

        public PasswordResetRequestRepository(UsersConnectionString connectionString, Int32 connectionTimeout) : base(connectionString, connectionTimeout) { }

        protected override IDataMapper<PasswordResetRequest, SqlParameter> GetMapper() { return new PasswordResetRequestMapper(); }

        protected override String GetDelete() { return "spDeletePasswordResetRequest"; }

        protected override String GetInsert() { return "spInsertPasswordResetRequest"; }

        protected override String GetSelect() { return "spSelectPasswordResetRequest"; }

        protected override String GetSelectAll() { throw new NotSupportedException(); }

        protected override String GetUpdate() { throw new NotSupportedException(); }

        /// <summary>
        /// Looks up a request by its id alone, with no application id, using
        /// FieldMappings.Standard.
        /// </summary>
        public PasswordResetRequest Select(ShortGuid requestId)
        {
            return SelectEntity(GetSelect(), FieldMappings.Standard,
                ParamHelper.GetParams(new SqlParameter(PasswordResetRequestMapper.REQUEST_ID, requestId.Guid)));
        }

        /// <summary>
        /// Returns the same entity it was given; the scalar the procedure returns is read and
        /// discarded.
        /// </summary>
        public override PasswordResetRequest Insert(PasswordResetRequest entity)
        {
            try
            {
                using (SqlStoredProcCommand command = new SqlStoredProcCommand(GetInsert(), Connection))
                {
                    // Parameter names are literals here rather than mapper constants, so they must
                    // match the procedure's parameter names exactly.
                    command.AddParameter("RequestId", entity.RequestId.Guid);
                    command.AddParameter("UserId", entity.UserId.Guid);
                    command.AddParameter("ApplicationId", entity.ApplicationId);
                    command.AddParameter("CreateDate", entity.CreateDate);
                    command.ExecuteScalar();
                }
                return entity;
            }
            catch (SqlException x)
            {
                throw new DataException(String.Format("SQL Error Inserting Password Reset Request Value '{0}'", entity), x);
            }
            catch (Exception x)
            {
                throw new DataException(String.Format("Error Inserting Password Reset Request Value '{0}'", entity), x);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
        }
    }
}
