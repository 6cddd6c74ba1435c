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
        /// Takes the key the database returned for an insert.
        /// </summary>
        public abstract void UpdateId(object value);

        public abstract override string ToString();

        public abstract object Clone();
    }
}
