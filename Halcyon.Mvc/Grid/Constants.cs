namespace Halcyon.Mvc.Grid
{
    public static class Constants
    {
        /// <summary>
        /// Default page size; 10 is also one of the PageSizes choices.
        /// </summary>
        public const int DefaultPageSize = 10;

        /// <summary>
        /// Page-size choices in ascending order.
        /// </summary>
        public static readonly int[] PageSizes = { 2, 5, 10, 15, 20, 25, 50, 100 };
    }
}
