/*
 * Declares data access for links between actions and roles. Every query is scoped by an
 * application Guid, and actions and roles are identified by ShortGuid values.
 */
using System;
using System.Collections.Generic;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    public interface IActionsInRolesRepository : IDataRepository<ActionsInRoles>, ISecurityRepositoryBase
    {
        int DeleteByRole(Guid applicationId, ShortGuid roleId);

        IEnumerable<ActionsInRoles> SelectAll(Guid applicationId);

        IEnumerable<ActionsInRoles> SelectByAction(Guid applicationId, ShortGuid actionId);

        IEnumerable<ActionsInRoles> SelectByRole(Guid applicationId, ShortGuid roleId);
    }
}
