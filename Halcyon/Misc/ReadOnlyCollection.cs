namespace Halcyon.Misc.Collections
{
    /// <summary>
    /// A read-only list built straight from its items.
    /// </summary>
    public class ReadOnlyCollection<T> : System.Collections.ObjectModel.ReadOnlyCollection<T>
    {
        public ReadOnlyCollection(params T[] items)
            : base(items)
        {
        }
    }
}
