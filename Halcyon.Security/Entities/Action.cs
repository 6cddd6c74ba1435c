/*
 * An action keyed by a ShortGuid and placed by three integer codes, Group, Category and Type. The
 * description properties give each of those numbers as plain text. Clone is a shallow member copy,
 * and ToString gives the id's 22-character form.
 */
using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;
using Halcyon.Security.Interfaces;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// Something a user may do, by group, category and type; roles grant actions.
    /// </summary>
    public class Action : EntityBase, IAction
    {
        #region " properties "

        public ShortGuid ActionId { get; set; }

        public Guid ApplicationId { get; set; }

        public int Group { get; set; }

        public int Category { get; set; }

        public int Type { get; set; }

        public string CategoryDescription { get { return Category.ToString(); } }

        public string GroupDescription { get { return Group.ToString(); } }

        public string TypeDescription { get { return Type.ToString(); } }

        #endregion

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override void UpdateId(object value)
        {
            // The new key is read through its text, so it must be a Guid or a string that Guid can
            // parse.
            ActionId = new ShortGuid(new Guid(value.ToString()));
        }

        public override string ToString()
        {
            return ActionId.ToString();
        }
    }
}
