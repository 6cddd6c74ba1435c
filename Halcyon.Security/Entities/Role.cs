/*
 * A role keyed by RoleId. Clone is a shallow member copy, and UpdateId parses a new key through
 * its text into RoleId. ToString shows the role by its Name rather than its id.
 */
using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// A role that users hold and actions are granted to
    /// </summary>
    public class Role : EntityBase
    {
        #region " properties "

        public ShortGuid RoleId { get; set; }

        public Guid ApplicationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsDefault { get; set; }

        public int RowCount { get; set; }

        public int RowNumber { get; set; }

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
            // Name is returned as it stands, so a role whose Name was never set gives null.
            return Name;
        }
    }
}
