using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Services
{
    /// <summary>
    /// Keeps the actions roles grant.
    /// </summary>
    public interface IActionsInRolesService : IDataService<ActionsInRoles>
    {
    }
}
