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
    }
}
