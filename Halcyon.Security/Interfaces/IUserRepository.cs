/*
 * Adds two calls to the general user store: a lookup by user name within one application, and a
 * call that records when a user last signed on.
 */
using System;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Stores users.
    /// </summary>
    public interface IUserRepository : IDataRepository<User>, ISecurityRepositoryBase
    {
        User SelectByName(Guid applicationId, string userName);

        int SetLastLogin(ShortGuid userId, DateTime lastLogin);
    }
}
