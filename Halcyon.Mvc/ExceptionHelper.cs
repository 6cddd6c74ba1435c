namespace Halcyon.Mvc
{
    using System;
    using System.Web;
    using Halcyon.Misc;

    public static class ExceptionHelper
    {
        public static string GetInnerExceptionsAsHtml(this Exception error)
        {
            // Encoding happens before the line breaks are added, so the br tags survive.
            return HttpUtility.HtmlAttributeEncode(error.GetInnerExceptions())
               .Replace("\r\n", "<br/>");
        }

        /// <summary>
        /// As above, with any run of more than chunkSize characters without a space broken.
        /// </summary>
        public static string GetInnerExceptionsAsHtml(this Exception error, int chunkSize)
        {
            return HttpUtility.HtmlAttributeEncode(string.Join("\r\n", error.GetInnerExceptions().SplitIntoChunks(chunkSize, false)))
               .Replace("\r\n", "<br/>");
        }
    }
}
