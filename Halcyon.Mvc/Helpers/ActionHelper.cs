/*
 * HTML and URL extension helpers for views. The ActionButton overloads all forward to the
 * five-argument form, which renders a GET form whose action is the routed URL and which holds a
 * single submit input showing the given text. The ActionHash overloads convert their arguments to
 * RouteValueDictionary and end in the last overload, which builds the routed URL and appends the
 * hash values as a fragment.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace Halcyon.Mvc.Helpers
{
    public static class ActionHelper
    {
        public static MvcHtmlString ActionButton(this HtmlHelper helper, string value, string actionName)
        {
            return ActionButton(helper, value, actionName, null);
        }

        public static MvcHtmlString ActionButton(this HtmlHelper helper, string value, string actionName, object routeValues)
        {
            return ActionButton(helper, value, actionName, null, routeValues);
        }

        public static MvcHtmlString ActionButton(this HtmlHelper helper, string value, string actionName, string controllerName, object routeValues)
        {
            return ActionButton(helper, value, actionName, controllerName, routeValues, null);
        }

        public static MvcHtmlString ActionButton(this HtmlHelper helper, string value, string actionName, object routeValues, object htmlAttributes)
        {
            return ActionButton(helper, value, actionName, null, routeValues, htmlAttributes);
        }

        public static MvcHtmlString ActionButton(this HtmlHelper helper, string value, string actionName, string controllerName, object routeValues, object htmlAttributes)
        {
            var url = new UrlHelper(helper.ViewContext.RequestContext);

            string action;
            // Route values are used unless they are a string equal to the button text; in that
            // case the URL is built from action and controller only.
            if (routeValues != null && (!(routeValues is string) || (routeValues is string && (string) routeValues != value)))
                action = url.Action(actionName, controllerName, routeValues);
            else
                action = url.Action(actionName, controllerName);

            var form = new TagBuilder("form");
            form.Attributes.Add("method", "get");
            form.Attributes.Add("action", action);
            // MergeAttributes without replacement keeps the method and action already set, so
            // htmlAttributes can only add to them; a null object adds no attributes.
            form.MergeAttributes(new RouteValueDictionary(htmlAttributes));

            var button = new TagBuilder("input");
            button.Attributes.Add("type", "submit");
            button.Attributes.Add("value", value);

            // The button is the form's only content and is rendered as a self-closing input.
            form.InnerHtml = button.ToString(TagRenderMode.SelfClosing);

            return MvcHtmlString.Create(form.ToString());
        }

        public static string ActionHash(this UrlHelper helper, string actionName, object routeValues, object hashValues)
        {
            // A null controller name lets Url.Action use the current controller.
            return ActionHash(helper, actionName, null, new RouteValueDictionary(routeValues), new RouteValueDictionary(hashValues));
        }

        public static string ActionHash(this UrlHelper helper, string actionName, RouteValueDictionary routeValues, RouteValueDictionary hashValues)
        {
            return ActionHash(helper, actionName, null, routeValues, hashValues);
        }

        public static string ActionHash(this UrlHelper helper, string actionName, string controllerName, object routeValues, object hashValues)
        {
            return ActionHash(helper, actionName, controllerName, new RouteValueDictionary(routeValues), new RouteValueDictionary(hashValues));
        }

        public static string ActionHash(this UrlHelper helper, string actionName, string controllerName, object routeValues, RouteValueDictionary hashValues)
        {
            return ActionHash(helper, actionName, controllerName, new RouteValueDictionary(routeValues), hashValues);
        }

        public static string ActionHash(this UrlHelper helper, string actionName, string controllerName, RouteValueDictionary routeValues, RouteValueDictionary hashValues)
        {
            var action = helper.Action(actionName, controllerName, routeValues);

            var keyValuePairs = new List<string>();
            foreach (KeyValuePair<string, object> kvp in hashValues)
            {
                // Each pair is written as key=value, in the dictionary's order.
                keyValuePairs.Add(String.Format("{0}={1}", kvp.Key, kvp.Value));
            }

            if (keyValuePairs.Count > 0)
            {
                // Example: hash values { tab = "notes", page = 2 } on "/Home/Edit" give
                // "/Home/Edit#tab=notes&page=2"; with no hash values, no "#" is added.
                action = String.Format("{0}#{1}", action, string.Join("&", keyValuePairs));
            }

            return action;
        }
    }
}
