/*
 * Fixes the user-state base to TaskAction actions and AdminSession sessions, adding nothing.
 */
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services.DTOs
{
    public class AdminUserState : UserStateBase<TaskAction, ActionList<TaskAction>, AdminSession>
    {

    }
}
