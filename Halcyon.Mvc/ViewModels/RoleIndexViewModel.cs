/*
 * Abstract role-listing view model holding available actions, a page size and roles, for any
 * action type deriving from Action with IAction and a parameterless constructor.
 */
namespace Halcyon.Mvc.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Halcyon.Misc;
    using Halcyon.Security.Entities;
    using Halcyon.Security.Interfaces;

    public abstract class RoleIndexViewModel<TAction> where TAction : Security.Entities.Action, Security.Interfaces.IAction, new()
    {
        public List<TAction> Actions { get; set; }
        public Int32 PageSize { get; set; }
        public IEnumerable<Role> Roles { get; set; }
    }
}
