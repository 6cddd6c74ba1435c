/*
 * Fixes the user-state base to TaskAction actions and TaskSession sessions, adding nothing.
 */
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services.DTOs
{
    public class TaskUserState : UserStateBase<TaskAction, ActionList<TaskAction>, TaskSession>
    {

    }
}
