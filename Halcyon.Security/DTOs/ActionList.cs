using System.Collections.Generic;
using Halcyon.Security.Entities;

namespace Halcyon.Security.DTOs
{
    /// <summary>
    /// The actions a signed-on user may do.
    /// </summary>
    public class ActionList<TAction> : List<TAction>
        where TAction : Entities.Action
    {
        /// <summary>
        /// True when an action of the group is in the list.
        /// </summary>
        public bool ContainsGroup(int group)
        {
            return Exists(a => a.Group == group);
        }

        /// <summary>
        /// True when an action in the list has the authority at the level of a navigation tree:
        /// its group at level 0, its category at level 1, its type below that.
        /// </summary>
        public bool Contains(int authority, int level)
        {
            return Exists(a => (level == 0 ? a.Group : level == 1 ? a.Category : a.Type) == authority);
        }
    }
}
