/*
 * Closes the generic user list view model over TaskAction, adding nothing.
 */
using Halcyon.Mvc.ViewModels;

namespace Halcyon.Account.Services
{
    public class TaskUserIndexViewModel : UserIndexViewModel<TaskAction>
    {
    }
}
