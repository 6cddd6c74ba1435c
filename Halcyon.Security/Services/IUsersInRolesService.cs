using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Services
{
    /// <summary>
    /// Keeps the roles users hold.
    /// </summary>
    public interface IUsersInRolesService : IDataService<UsersInRoles>
    {
    }
}
