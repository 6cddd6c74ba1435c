/*
 * Links one user to one role within an application. ToString writes the pair as "user:role" with
 * both ids in short form, and UpdateId sets RoleId from the new key, leaving UserId as it was.
 */
using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// A role held by a user
    /// </summary>
    public class UsersInRoles : EntityBase
    {
        #region " properties "

        public Guid ApplicationId { get; set; }

        public ShortGuid RoleId { get; set; }

        public ShortGuid UserId { get; set; }

        #endregion

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override void UpdateId(object value)
        {
            RoleId = new ShortGuid(new Guid(value.ToString()));
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", UserId, RoleId);
        }
    }
}
