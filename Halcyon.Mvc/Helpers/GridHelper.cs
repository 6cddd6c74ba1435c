/*
 * Holds shared grid paging constants: a default size and allowed sizes.
 */
namespace Halcyon.Mvc.Helpers
{
    public static class GridHelper
    {
        //--------------------------------------------------------------------------------
        // Fields
        //--------------------------------------------------------------------------------
        public const int DefaultPageSize = 10;
        /// <summary>
        /// Sorted ascending; the default of 10 is among them.
        /// </summary>
        public static readonly int[] PageSizes = new[] { 2, 5, 10, 15, 20, 25, 50, 100 };
    }
}
