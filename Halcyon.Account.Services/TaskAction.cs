/*
 * Account-service action type; adds no members to Action.
 */
using Halcyon.Misc;
using Halcyon.Security.Entities;
using Halcyon.Security.Interfaces;


namespace Halcyon.Account.Services
{
    public class TaskAction : Action, IAction
    {
    }
}
