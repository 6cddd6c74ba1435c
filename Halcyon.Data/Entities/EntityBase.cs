using System;

namespace Halcyon.Data.Entities
{
    /// <summary>
    /// Base of every entity a repository reads and writes.
    /// </summary>
    [Serializable]
    public abstract class EntityBase : ICloneable
    {
        /// <summary>
        /// Takes the key the database returned for an insert; an entity without one ignores it.
        /// </summary>
        public virtual void UpdateId(object value)
        {
        }

        /// <summary>
        /// A shallow copy, unless the entity copies more.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
