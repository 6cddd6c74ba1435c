using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Stores roles.
    /// </summary>
    public interface IRoleRepository : IDataRepository<Role>, ISecurityRepositoryBase
    {
    }
}
