using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// A repository over the users database.
    /// </summary>
    public interface ISecurityRepositoryBase : IDisposable
    {
    }
}
