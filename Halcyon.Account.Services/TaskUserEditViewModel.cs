/*
 * Edit-user view model over TaskAction; ApprovalAllowed is false whenever Actions is set and null
 * otherwise, and it is never true.
 */
using Halcyon.Mvc.ViewModels;
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services
{
    public class TaskUserEditViewModel : UserEditViewModel<TaskAction, ActionList<TaskAction>>
    {
        public bool? ApprovalAllowed
        {
            get
            {
                return Actions != null ? false : (bool?)null;
            }
        }
    }
}
