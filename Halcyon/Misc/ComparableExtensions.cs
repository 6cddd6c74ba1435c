namespace Halcyon.Misc
{
    using System;

    /// <summary>
    /// Extension methods on comparable values.
    /// </summary>
    public static class ComparableExtensions
    {
        /// <summary>
        /// True when the value lies between low and high, both included.
        /// </summary>
        public static Boolean InRange<T>(this T value, T low, T high) where T : IComparable<T>
        {
            return value.CompareTo(low) >= 0 && value.CompareTo(high) <= 0;
        }
    }
}
