namespace Halcyon.Mvc.Helpers
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Web;
    using System.Web.Mvc;

    /// <summary>
    /// This class defines and implements a language helper class
    /// to quickly add language headers to all views automatically.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// Adds the accept language header meta tag to the view.
        /// </summary>
        /// <param name="helper">The HTML helper object.</param>
        /// <returns>The accept language header meta tag.</returns>
        public static IHtmlString MetaAcceptLanguage(this HtmlHelper helper)
        {
            // Meta HTML
            // <meta name="accept-language" content="fr,en-AU">

            // Current culture
            if(HttpContext.Current.Request.UserLanguages != null)
            {
                string[] languages = HttpContext.Current.Request.UserLanguages;
                // Replaces the current culture's parent with the full culture name, so fr,en under
                // en-AU gives fr,en-AU. Only an exact entry matches, so one carrying a q value is
                // left as it is.
                int i = Array.IndexOf(languages, Thread.CurrentThread.CurrentCulture.Parent.Name);

                if ( i > -1)
                {
                    languages[i] = Thread.CurrentThread.CurrentCulture.Name;
                }

                return new HtmlString(string.Format("<meta name=\"accept-language\" content=\"{0}\">", HttpUtility.HtmlAttributeEncode(string.Join(",", languages))));
            }

            // No Accept-Language header gives null, which renders nothing.
            return null;
        }
    }
}
