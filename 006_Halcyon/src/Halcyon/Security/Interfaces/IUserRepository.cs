using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Stores users.
    /// </summary>
    public interface IUserRepository : IDataRepository<User>, ISecurityRepositoryBase
    {
    }
}
