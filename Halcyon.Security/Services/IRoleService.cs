using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Services
{
    /// <summary>
    /// Keeps roles.
    /// </summary>
    public interface IRoleService : IDataService<Role>
    {
    }
}
