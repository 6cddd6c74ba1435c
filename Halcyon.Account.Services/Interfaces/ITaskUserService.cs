using Halcyon.Account.Services.DTOs;
using Halcyon.Security.DTOs;
using Halcyon.Security.Interfaces;

namespace Halcyon.Account.Services.Interfaces
{
    /// <summary>
    /// Signs task users on and keeps them.
    /// </summary>
    public interface ITaskUserService : IUserService<TaskAction, ActionList<TaskAction>, TaskSession, TaskUserState>
    {
    }
}
