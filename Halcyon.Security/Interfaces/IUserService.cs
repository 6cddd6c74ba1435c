using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Signs users on and keeps them.
    /// </summary>
    public interface IUserService<TAction, TActionList, TSession, TState> : IDataService<User>
    {
    }
}
