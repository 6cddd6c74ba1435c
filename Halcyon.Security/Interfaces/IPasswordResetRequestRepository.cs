/*
 * Declares storage for password reset requests, adding a lookup of one request by its ShortGuid
 * id.
 */
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    public interface IPasswordResetRequestRepository : IDataRepository<PasswordResetRequest>, ISecurityRepositoryBase
    {
        PasswordResetRequest Select(ShortGuid requestId);
    }
}
