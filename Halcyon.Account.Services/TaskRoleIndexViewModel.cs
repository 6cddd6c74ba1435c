/*
 * Closes the generic role list view model over TaskAction, adding nothing.
 */
using Halcyon.Mvc.ViewModels;

namespace Halcyon.Account.Services
{
    public class TaskRoleIndexViewModel : RoleIndexViewModel<TaskAction>
    {
    }
}
