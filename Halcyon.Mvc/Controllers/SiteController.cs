/*
 * Abstract base for site controllers: each subclass names its category, and Initialize copies it
 * into ViewBag.Category on every request. AjaxView picks a partial view for Ajax requests and a
 * full view otherwise, and RenderPartialViewToString renders a partial view into a string.
 * OnException turns unhandled action errors into a JSON result for Ajax requests, or into a
 * redirect to the Error action of the Error controller.
 */
using System;
using System.IO;
using System.Web.Mvc;
using System.Web.Routing;
using Halcyon.Mvc.Json;

namespace Halcyon.Mvc.Controllers
{
    public abstract class SiteController : Controller
    {
        public abstract string GetCategory();

        public string Category { get { return GetCategory(); } }

        protected ActionResult AjaxView(string viewName = null, object model = null)
        {
            // With no view name given, the current route's action name is used.
            if (RouteData != null && string.IsNullOrEmpty(viewName))
                viewName = RouteData.Values["action"].ToString();

            // Example: action "Edit" on an Ajax request renders the partial "_Edit"; otherwise it
            // renders the full view "Edit" with no master name.
            return Request != null && Request.IsAjaxRequest() ? PartialView(string.Format("_{0}", viewName), model) : View(viewName, null, model);
        }

        protected ActionResult AjaxView(object model)
        {
            return AjaxView(null, model);
        }

        protected string RenderPartialViewToString()
        {
            return RenderPartialViewToString(null, null);
        }

        protected string RenderPartialViewToString(string viewName)
        {
            return RenderPartialViewToString(viewName, null);
        }

        protected string RenderPartialViewToString(object model)
        {
            return RenderPartialViewToString(null, model);
        }

        protected string RenderPartialViewToString(string viewName, object model)
        {
            if (string.IsNullOrEmpty(viewName))
                viewName = ControllerContext.RouteData.GetRequiredString("action");

            // This overwrites any model already in ViewData for this controller.
            ViewData.Model = model;

            using (var sw = new StringWriter())
            {
                // Looks up viewName as given, without the underscore prefix that AjaxView adds.
                var viewResult = ViewEngines.Engines.FindPartialView(ControllerContext, viewName);

                var viewContext = new ViewContext(ControllerContext, viewResult.View, ViewData, TempData, sw);

                viewResult.View.Render(viewContext, sw);

                return sw.GetStringBuilder().ToString();
            }
        }

        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);

            ViewBag.Category = GetCategory();
        }

        protected override void OnException(ExceptionContext filterContext)
        {
            if (filterContext == null)
                return;

            var exception = filterContext.Exception ?? new Exception("Unknown Error");

            // Marking the exception handled stops it from propagating once the result is set.
            filterContext.ExceptionHandled = true;
            if (Request.IsAjaxRequest())
            {
                filterContext.Result = new JsonExceptionResult(exception);
            }
            else
            {
                // Otherwise redirect to an error page
                filterContext.Result = RedirectToAction("Error", "Error", new { message = exception.Message });
            }
        }
    }
}
