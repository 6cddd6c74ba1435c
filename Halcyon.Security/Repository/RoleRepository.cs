/*
 * Maps role records onto SQL Server stored procedures. The protected overrides supply a mapper and
 * the procedure names that the base repository works with. Most public methods build a
 * SqlParameter set and hand it to the base helpers DeleteEntity, SelectEntity or SelectEntities.
 * InsertFull and UpdateFull instead run their own stored-procedure command on the shared
 * Connection, and rethrow any failure as a DataException naming the role.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Halcyon.Data;
using Halcyon.Data.Helpers;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Entities;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Mappers;
using Halcyon.Sql.Repository;
using Halcyon.Data.Repository;
using Halcyon.Sql.Infrastructure;

namespace Halcyon.Security.Repository 
{
    public class RoleRepository : SecurityRepositoryBase<Role>, IRoleRepository 
    {
        /// <summary>
        /// The three constructors only forward to the base repository: with no arguments, with a
        /// command timeout, or with a users connection string plus timeout.
        /// </summary>
        public RoleRepository()
        {
        }

        public RoleRepository(int connectionTimeout) : base(connectionTimeout)
        {
        }

        public RoleRepository(UsersConnectionString connectionString, int connectionTimeout)
            : base(connectionString, connectionTimeout)
        {
        }



        #region Protected Methods

        protected override IDataMapper<Role, SqlParameter> GetMapper()
        {
            return new RoleMapper();
        }

        /// <summary>
        /// Delete(Guid, ShortGuid), Select(ShortGuid) and Select(Role) get their procedure names
        /// from these overrides; the other public methods name their procedures directly.
        /// </summary>
        protected override string GetDelete()
        {
            return "spDeleteRole";
        }

        protected override string GetInsert()
        {
            return "spInsertRole";
        }

        protected override string GetSelect()
        {
            return "spSelectRole";
        }

        protected override string GetSelectAll()
        {
            return "spSelectRoles";
        }

        protected override string GetUpdate()
        {
            return "spUpdateRole";
        }

        #endregion

        #region Public Methods

        public int Delete(Guid applicationId, ShortGuid roleId)
        {
            // Unlike Select, deletion is scoped by both application id and role id.
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId), 
                new SqlParameter("RoleId", roleId.Guid));
            return DeleteEntity(GetDelete(), parameters);
        }

        public int Delete(Guid applicationId, ShortGuid[] roleIds)
        {
            // All ids travel in one comma-joined parameter, so two roles become "guidA,guidB"; an
            // empty array sends an empty string, and a null array throws before any database call.
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId), 
                new SqlParameter("RoleIds", string.Join(",", roleIds.Select(u => u.Guid))));
            return DeleteEntity("spDeleteRoles", parameters);
        }

        public ShortGuid InsertFull(Guid applicationId, string name, string description, bool isDefault, string actions, string users)
        {
            try
            {
                using (var cmd = new SqlStoredProcCommand("spInsertRoleFull", Connection))
                {
                    cmd.AddParameter("ApplicationId", applicationId);
                    cmd.AddParameter("Name", name);
                    cmd.AddParameter("Description", description);
                    cmd.AddParameter("IsDefault", isDefault);
                    // Null or empty actions become DBNull rather than an empty string; otherwise
                    // each comma-separated ShortGuid text is rewritten as its Guid string, so
                    // "a,b" reaches the procedure as two standard Guids.
                    if(!string.IsNullOrEmpty(actions))
                    {
                        cmd.AddParameter("Actions", string.Join(",", actions.Split(',').Select(a => new ShortGuid(a).Guid.ToString())));
                    }
                    else
                    {
                        cmd.AddParameter("Actions", DBNull.Value);
                    }
                    
                    // Users go through the same conversion as actions, so both lists reach the
                    // procedure in the same Guid text format.
                    if(!string.IsNullOrEmpty(users))
                    {
                        cmd.AddParameter("Users", string.Join(",", users.Split(',').Select(x => new ShortGuid(x).Guid.ToString())));
                    }
                    else
                    {
                        cmd.AddParameter("Users", DBNull.Value);
                    }

                    // The scalar result is read as the new role's id through its string form; a
                    // null result throws here and is wrapped below like any other failure.
                    return new ShortGuid(new Guid(cmd.ExecuteScalar().ToString()));
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and the role name is
                // added to the message.
                throw new DataException(string.Format("Error Adding Role '{0}'", name), ex);
            }
        }

        public Role Select(ShortGuid roleId)
        {
            var parameters = ParamHelper.GetParams(new SqlParameter("RoleId", roleId.Guid));
            // Only the role id is sent, so this lookup is not limited to one application.
            return SelectEntity(GetSelect(), FieldMappings.Expanded, parameters);
        }

        public IEnumerable<Role> SelectAll(Guid applicationId)
        {
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId));
            return SelectEntities(GetSelectAll(), FieldMappings.Expanded, parameters);
        }

        public IEnumerable<Role> SelectPaged(Guid applicationId, int pageIndex, int pageSize)
        {
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId), 
                new SqlParameter("PageIndex", pageIndex), new SqlParameter("PageSize", pageSize));
            // The two FieldMappings flags are combined with a bitwise OR; page index and size go
            // to the procedure without any checks here.
            return SelectEntities("spSelectRolesPaged", FieldMappings.Expanded | FieldMappings.Paging, parameters);
        }

        public IEnumerable<Role> SelectPagedByUser(Guid applicationId, ShortGuid? userId, int pageIndex, int pageSize)
        {
            // The nullable user id is passed through GetNullableParameter, unlike SelectByName,
            // which turns an absent id into DBNull inline.
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId),
                ParamHelper.GetNullableParameter("UserId", userId), 
                new SqlParameter("PageIndex", pageIndex), new SqlParameter("PageSize", pageSize));
            return SelectEntities("spSelectRolesPagedByUser", FieldMappings.Expanded | FieldMappings.Paging, parameters);
        }

        public override Role Select(Role role)
        {
            // Only RoleId is read from the given role; the result is a new entity from the same
            // procedure as Select(ShortGuid).
            var parameters = ParamHelper.GetParams(new SqlParameter("RoleId", role.RoleId.Guid));
            return SelectEntity(GetSelect(), FieldMappings.Expanded, parameters);
        }

        public Role SelectByName(Guid applicationId, string name, ShortGuid ignoreId)
        {
            // Both the default value and ShortGuid.Empty send IgnoreId as DBNull; any other value
            // sends its Guid.
            var parameters = ParamHelper.GetParams(new SqlParameter("ApplicationId", applicationId), 
                new SqlParameter("Name", name), 
                 ignoreId == default(ShortGuid) || ignoreId == ShortGuid.Empty ? 
                 new SqlParameter("IgnoreId", DBNull.Value) : new SqlParameter("IgnoreId", ignoreId.Guid));
            return SelectEntity("spSelectRoleByName", FieldMappings.Expanded, parameters);
        }

        public int UpdateFull(Guid applicationId, ShortGuid roleId, string name, string description, bool isDefault, string actions, string users)
        {
            try
            {
                // The command is built the same way as in InsertFull, with RoleId added.
                using (var cmd = new SqlStoredProcCommand("spUpdateRoleFull", Connection))
                {
                    cmd.AddParameter("ApplicationId", applicationId);
                    cmd.AddParameter("RoleId", roleId.Guid);
                    cmd.AddParameter("Name", name);
                    cmd.AddParameter("Description", description);
                    cmd.AddParameter("IsDefault", isDefault);
                    if (!string.IsNullOrEmpty(actions))
                    {
                        cmd.AddParameter("Actions", string.Join(",", actions.Split(',').Select(a => new ShortGuid(a).Guid.ToString())));
                    }
                    else
                    {
                        cmd.AddParameter("Actions", DBNull.Value);
                    }
                    if (!string.IsNullOrEmpty(users))
                    {
                        cmd.AddParameter("Users", string.Join(",", users.Split(',').Select(u => new ShortGuid(u).Guid.ToString())));
                    }
                    else
                    {
                        cmd.AddParameter("Users", DBNull.Value);
                    }
                    
                    // Unlike InsertFull, which returns the id from ExecuteScalar, this returns the
                    // count that ExecuteNonQuery reports.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new DataException(string.Format("Error Updating Role '{0}'", name), ex);
            }
        }

        #endregion
        
         /// <summary>
         /// This only forwards to the base class.
         /// </summary>
         protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
