/*
 * Enumerations naming the application group, the record categories and the single actions, with
 * DescriptionAttribute display text that reflection can read back.
 */
using System.ComponentModel;

namespace Halcyon.Account.Services
{
    /// <summary>
    /// Its one member carries display text through DescriptionAttribute.
    /// </summary>
    public enum ActionGroup
    {
        [Description("Authority Swapper")]
        AuthoritySwapper
    }

    /// <summary>
    /// Members are in alphabetical order, with implicit values counting up from zero, so Client is
    /// 0 and User is 7.
    /// </summary>
    public enum ActionCategory
    {
        Client,
        Device,
        Group,
        Role,
        Schedule,
        Setting,
        Task,
        User
    }

    /// <summary>
    /// Values are implicit and follow declaration order, so ClientCreate is 0 and UserPasswordReset
    /// is 28. Inserting a member mid-list shifts every later value, which matters wherever these
    /// numbers are stored.
    /// </summary>
    public enum ActionType
    {
        [Description("Create Client")]
        ClientCreate,
        [Description("Edit Client")]
        ClientEdit,
        [Description("Delete Client")]
        ClientDelete,
        [Description("Create Device")]
        DeviceCreate,
        [Description("Edit Device")]
        DeviceEdit,
        [Description("Delete Device")]
        DeviceDelete,
        [Description("Create Group")]
        GroupCreate,
        [Description("Edit Group")]
        GroupEdit,
        [Description("Delete Group")]
        GroupDelete,
        [Description("Create Schedule")]
        ScheduleCreate,
        [Description("Edit Schedule")]
        ScheduleEdit,
        [Description("Delete Schedule")]
        ScheduleDelete,
        /// <summary>
        /// The Scheduled members act on scheduled tasks, unlike the Schedule members above, which
        /// act on schedules themselves.
        /// </summary>
        [Description("Complete Scheduled Task")]
        ScheduledComplete,
        [Description("Complete Scheduled Task For Another User")]
        ScheduledCompleteFor,
        [Description("Display Task Details")]
        ScheduledDetails,
        [Description("Reset Scheduled Task")]
        ScheduledReset,
        [Description("Edit Setting")]
        SettingEdit,
        [Description("Create Task")]
        TaskCreate,
        [Description("Edit Task")]
        TaskEdit,
        [Description("Delete Task")]
        TaskDelete,
        [Description("Create roles")]
        RoleCreate,
        [Description("Delete roles")]
        RoleDelete,
        [Description("Edit roles")]
        RoleEdit,
        [Description("Create users")]
        UserCreate,
        [Description("Delete users")]
        UserDelete,
        [Description("Edit users")]
        UserEdit,
        [Description("Approve user registration")]
        UserApprove,
        [Description("Reject user registration")]
        UserDisApprove,
        [Description("Reset user passwords")]
        UserPasswordReset
    }
}
