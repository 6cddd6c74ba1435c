/*
 * Links one action to one role within an application. ToString writes the pair as "role:action"
 * with both ids in short form, and UpdateId sets ActionId, not RoleId, from a new key.
 */
using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// An action granted to a role
    /// </summary>
    public class ActionsInRoles : EntityBase
    {
        #region " properties "

        public ShortGuid ActionId { get; set; }

        public Guid ApplicationId { get; set; }

        public ShortGuid RoleId { get; set; }

        #endregion

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override void UpdateId(object value)
        {
            ActionId = new ShortGuid(new Guid(value.ToString()));
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", RoleId, ActionId);
        }
    }
}
