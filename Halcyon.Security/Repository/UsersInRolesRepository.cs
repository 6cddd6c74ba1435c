/*
 * Manages which users hold which roles within an application, through stored procedures. The base
 * repository handles the shared operations with the names and UsersInRolesMapper given here, while
 * single-row select and update throw NotSupportedException. Insert, DeleteByRole and the list
 * methods bind the application, role and user ids explicitly. UpdateByUser sends a user's whole
 * role set to spUpdateUsersInRoles in one call, as a comma-separated list of Guid strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class UsersInRolesRepository : SecurityRepositoryBase<UsersInRoles>, IUsersInRolesRepository
    {
        public UsersInRolesRepository() { }

        public UsersInRolesRepository(Int32 connectionTimeout) : base(connectionTimeout) { }

        public UsersInRolesRepository(UsersConnectionString connectionString, Int32 connectionTimeout) : base(connectionString, connectionTimeout) { }

        protected override IDataMapper<UsersInRoles, SqlParameter> GetMapper() { return new UsersInRolesMapper(); }

        protected override String GetDelete() { return "spDeleteUsersInRoles"; }

        protected override String GetInsert() { return "spInsertUsersInRoles"; }

        protected override String GetSelect() { throw new NotSupportedException(); }

        protected override String GetSelectAll() { return "spSelectUsersInRoles"; }

        protected override String GetUpdate() { throw new NotSupportedException(); }

        /// <summary>
        /// As in ActionsInRolesRepository, the returned object is the row the insert procedure
        /// gives back, not the entity passed in.
        /// </summary>
        public override UsersInRoles Insert(UsersInRoles entity)
        {
            return SelectEntity(GetInsert(), FieldMappings.Standard,
                ParamHelper.GetParams(
                new SqlParameter(UsersInRolesMapper.APPLICATION_ID, entity.ApplicationId),
                new SqlParameter(UsersInRolesMapper.ROLE_ID, entity.RoleId.Guid),
                new SqlParameter(UsersInRolesMapper.USER_ID, entity.UserId.Guid)));
        }

        public Int32 DeleteByRole(Guid applicationId, ShortGuid roleId)
        {
            return DeleteEntity("spDeleteUsersInRolesByRole",
                ParamHelper.GetParams(
                new SqlParameter(UsersInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(UsersInRolesMapper.ROLE_ID, roleId.Guid)));
        }

        public IEnumerable<UsersInRoles> SelectAll(Guid applicationId) {
            return SelectEntities(GetSelectAll(), FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(new SqlParameter(UsersInRolesMapper.APPLICATION_ID, applicationId)));
        }

        public IEnumerable<UsersInRoles> SelectByRole(Guid applicationId, ShortGuid roleId) {
            return SelectEntities("spSelectUsersInRolesByRole", FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(
                new SqlParameter(UsersInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(UsersInRolesMapper.ROLE_ID, roleId.Guid)));
        }

        public IEnumerable<UsersInRoles> SelectByUser(Guid applicationId, ShortGuid userId) {
            return SelectEntities("spSelectUsersInRolesByUser", FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(
                new SqlParameter(UsersInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(UsersInRolesMapper.USER_ID, userId.Guid)));
        }

        /// <summary>
        /// Returns the ShortGuid built from the procedure's scalar result; userId and each role
        /// token are converted to full Guid form before binding.
        /// </summary>
        public ShortGuid UpdateByUser(Guid applicationId, ShortGuid userId, String roles)
        {
            try
            {
                using (SqlStoredProcCommand command = new SqlStoredProcCommand("spUpdateUsersInRoles", Connection))
                {
                    command.AddParameter("ApplicationId", applicationId);
                    command.AddParameter("UserId", userId.Guid);
                    // A null or empty roles string binds Roles as DBNull. Otherwise the string is
                    // split on commas, each ShortGuid token is turned into its full Guid string,
                    // and the results are rejoined with commas, so two tokens become two
                    // hyphenated Guid strings separated by one comma. Tokens are not trimmed, so a
                    // space after a comma stays part of the token passed to ShortGuid.
                    if (!String.IsNullOrEmpty(roles))
                        command.AddParameter("Roles", String.Join(",", roles.Split(',').Select((u) => { return new ShortGuid(u).Guid.ToString(); })));
                    else
                        command.AddParameter("Roles", DBNull.Value);
                    // The scalar result is read as text, parsed as a Guid and wrapped in a
                    // ShortGuid. A null result or a non-Guid value throws here and reaches the
                    // catch below.
                    return new ShortGuid(new Guid(command.ExecuteScalar().ToString()));
                }
            }
            catch (Exception x)
            {
                // Any exception raised in the try, whether from the database or from converting a
                // role token, is rethrown as a DataException that names the user's Guid and wraps
                // the original.
                throw new DataException(String.Format("Error Updating User Roles '{0}'", userId.Guid.ToString()), x);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
        }
    }
}
