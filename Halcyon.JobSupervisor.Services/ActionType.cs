/*
 * Lists the administration actions a user can be granted, each with a fixed integer value and a
 * Description attribute that holds its display text.
 */
using System.ComponentModel;

namespace Halcyon.JobSupervisor.Services{
    /// <summary>
    /// Every member has an explicit value from 0 to 12, so each number stays tied to its action
    /// even if members are reordered; a new member should take the next unused number.
    /// </summary>
    public enum ActionType {
        #region Administration Tasks
        [Description("Create Devices")]
        AdminDeviceCreate = 0,

        [Description("Delete Devices")]
        AdminDeviceDelete = 1,

        [Description("Edit Devices")]
        AdminDeviceEdit = 2,

        [Description("Edit Settings")]
        AdminSettingEdit = 3,

        [Description("Create Roles")]
        AdminRoleCreate = 4,

        [Description("Delete Roles")]
        AdminRoleDelete = 5,

        [Description("Edit Roles")]
        AdminRoleEdit = 6,

        [Description("Create Users")]
        AdminUserCreate = 7,

        [Description("Delete Users")]
        AdminUserDelete = 8,

        [Description("Edit Users")]
        AdminUserEdit = 9,

        [Description("Approve User Registration")]
        AdminUserApprove = 10,

        [Description("Reject User Registration")]
        AdminUserDisApprove = 11,

        [Description("Reset User Passwords")]
        AdminUserPasswordReset = 12,
  
        #endregion
    }
}
