/*
 * Fixes the user creation view model to TaskAction and its ActionList.
 */
using Halcyon.Mvc.ViewModels;
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services
{
    public class TaskUserCreateViewModel : UserCreateViewModel<TaskAction, ActionList<TaskAction>>
    {
    }
}
