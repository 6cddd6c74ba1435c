/*
 * Binds the generic single-role view model to TaskAction, with no extra members.
 */
using Halcyon.Mvc.ViewModels;

namespace Halcyon.Account.Services
{
    public class TaskRoleViewModel : RoleViewModel<TaskAction>
    {
    }
}
