namespace Halcyon.Misc
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Extension methods on strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Cuts the text wherever a run of characters without a space grows past chunkSize, so
        /// that each piece can wrap; with trim, each piece loses its surrounding spaces.
        /// </summary>
        public static IEnumerable<String> SplitIntoChunks(this String value, Int32 chunkSize, Boolean trim)
        {
            List<String> chunks = new List<String>();
            Int32 start = 0;
            Int32 run = 0;

            for (Int32 i = 0; i < value.Length; i++)
            {
                run = Char.IsWhiteSpace(value[i]) ? 0 : run + 1;

                if (run > chunkSize)
                {
                    chunks.Add(value.Substring(start, i - start));
                    start = i;
                    run = 1;
                }
            }

            chunks.Add(value.Substring(start));

            return trim ? chunks.ConvertAll(c => c.Trim()) : chunks;
        }
    }
}
