using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Stores the roles users hold.
    /// </summary>
    public interface IUsersInRolesRepository : IDataRepository<UsersInRoles>, ISecurityRepositoryBase
    {
    }
}
