/*
 * Manages the links between actions and roles, stored as rows keyed by application, action and
 * role. The base repository runs the standard operations using the procedure names and
 * ActionsInRolesMapper given here. Single-row select and update throw NotSupportedException
 * instead of naming a procedure. Insert is overridden to bind the three keys explicitly, and the
 * extra methods delete or list links by role or by action within one application.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

using Halcyon.Security.Entities;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Mappers;

using Halcyon.Data;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Helpers;

using Halcyon.Misc;

namespace Halcyon.Security.Repository
{
    public class ActionsInRolesRepository : SecurityRepositoryBase<ActionsInRoles>, IActionsInRolesRepository
    {
        public ActionsInRolesRepository() { }

        public ActionsInRolesRepository(Int32 connectionTimeout) : base(connectionTimeout) { }

        public ActionsInRolesRepository(UsersConnectionString connectionString, Int32 connectionTimeout) : base(connectionString, connectionTimeout) { }

        protected override IDataMapper<ActionsInRoles, SqlParameter> GetMapper() { return new ActionsInRolesMapper(); }

        protected override String GetDelete() { return "spDeleteActionsInRoles"; }

        protected override String GetInsert() { return "spInsertActionsInRoles"; }

        /// <summary>
        /// Any base operation that asks for a single-row select procedure throws here, so look
        /// links up with SelectByAction or SelectByRole instead.
        /// </summary>
        protected override String GetSelect() { throw new NotSupportedException(); }

        protected override String GetSelectAll() { return "spSelectActionsInRoles"; }

        protected override String GetUpdate() { throw new NotSupportedException(); }

        /// <summary>
        /// Runs the insert procedure as a single-row select, so the returned object is the row the
        /// procedure gives back, mapped with FieldMappings.Standard, and not the entity passed in.
        /// RoleId is unwrapped from ShortGuid to Guid before binding.
        /// </summary>
        public override ActionsInRoles Insert(ActionsInRoles entity)
        {
            return SelectEntity(GetInsert(), FieldMappings.Standard,
                ParamHelper.GetParams(
                new SqlParameter(ActionsInRolesMapper.APPLICATION_ID, entity.ApplicationId),
                new SqlParameter(ActionsInRolesMapper.ACTION_ID, entity.ActionId),
                new SqlParameter(ActionsInRolesMapper.ROLE_ID, entity.RoleId.Guid)));
        }

        /// <summary>
        /// Asks spDeleteActionsInRolesByRole to remove the links for one role in one application
        /// and returns the Int32 that DeleteEntity reports.
        /// </summary>
        public Int32 DeleteByRole(Guid applicationId, ShortGuid roleId)
        {
            return DeleteEntity("spDeleteActionsInRolesByRole",
                ParamHelper.GetParams(
                new SqlParameter(ActionsInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(ActionsInRolesMapper.ROLE_ID, roleId.Guid)));
        }

        /// <summary>
        /// List queries use FieldMappings.DateStringsOnly, unlike the Standard mapping used by
        /// Insert.
        /// </summary>
        public IEnumerable<ActionsInRoles> SelectAll(Guid applicationId)
        {
            return SelectEntities(GetSelectAll(), FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(new SqlParameter(ActionsInRolesMapper.APPLICATION_ID, applicationId)));
        }

        public IEnumerable<ActionsInRoles> SelectByAction(Guid applicationId, ShortGuid actionId)
        {
            return SelectEntities("spSelectActionsInRolesByAction", FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(
                new SqlParameter(ActionsInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(ActionsInRolesMapper.ACTION_ID, actionId.Guid)));
        }

        public IEnumerable<ActionsInRoles> SelectByRole(Guid applicationId, ShortGuid roleId)
        {
            return SelectEntities("spSelectActionsInRolesByRole", FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(
                new SqlParameter(ActionsInRolesMapper.APPLICATION_ID, applicationId),
                new SqlParameter(ActionsInRolesMapper.ROLE_ID, roleId.Guid)));
        }

        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
        }
    }
}
