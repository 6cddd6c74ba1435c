/*
 * Abstract view model holding users, a page size and actions whose type each subclass picks.
 */
using System.Collections.Generic;
using Halcyon.Security.Entities;

namespace Halcyon.Mvc.ViewModels {
    /// <summary>
    /// TAction must derive from Action, implement IAction and have a public parameterless
    /// constructor.
    /// </summary>
    public abstract class UserIndexViewModel<TAction> where TAction : Halcyon.Security.Entities.Action, Halcyon.Security.Interfaces.IAction, new() {
        #region "Public Properties"
        public List<TAction> Actions { get; set; }
        public int PageSize { get; set; }
        public IEnumerable<User> Users { get; set; }
        #endregion
    }
}
