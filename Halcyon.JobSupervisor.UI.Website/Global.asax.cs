/*
 * Sets up routing and model binding once, when the application starts.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Halcyon.Misc;
using Halcyon.Mvc.Binders;

namespace Halcyon.JobSupervisor.UI.Website
{
    /// <summary>
    /// The site: routes to Jobs/Index by default and binds ShortGuid values.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Requests for .axd handlers bypass MVC routing.
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // The root URL goes to Jobs/Index, and /Account/LogOn goes to AccountController.LogOn
            // with no id.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Jobs", action = "Index", id = UrlParameter.Optional });

            // Lets action parameters of type ShortGuid, and arrays of them, bind from request
            // values.
            ModelBinders.Binders.Add(typeof(ShortGuid), new ShortGuidBinder());
            ModelBinders.Binders.Add(typeof(ShortGuid[]), new ShortGuidArrayBinder());
        }
    }
}
