/*
 * Reads the current route's "area" data token from a view helper or a URL helper; the result is
 * null when the route carries no area.
 */
using System.Web.Mvc;

namespace Halcyon.Mvc.Helpers
{
    public static class AreaHelper
    {
        public static string Area(this HtmlHelper helper)
        {
            return (string) helper.ViewContext.RouteData.DataTokens["area"];
        }

        public static string Area(this UrlHelper helper)
        {
            return (string) helper.RequestContext.RouteData.DataTokens["area"];
        }
    }
}
