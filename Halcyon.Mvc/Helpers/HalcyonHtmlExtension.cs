namespace Halcyon.Mvc.Helpers
{
    using System.Web.Mvc;

    /// <summary>
    /// Extension giving views access to the HalcyonHtmlHelper.
    /// </summary>
    public static class HalcyonHtmlExtension
    {
        /// <summary>
        /// Creates a HalcyonHtmlHelper for the given HTML helper.
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <returns>The helper instance.</returns>
        public static HalcyonHtmlHelper Halcyon(this HtmlHelper htmlHelper)
        {
            // Each call wraps the view's helper in a new instance, so no state carries between
            // calls.
            return new HalcyonHtmlHelper(htmlHelper);
        }
    }
}
