using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Keeps actions.
    /// </summary>
    public interface IActionServiceBase<TAction> : IDataService<TAction> where TAction : Entities.Action
    {
    }
}
