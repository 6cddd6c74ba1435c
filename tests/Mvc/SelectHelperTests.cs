/*
 * Renders DropDownListFormFor through an HtmlHelper and a UrlHelper built on a minimal context. It
 * checks that the label is HTML-encoded ahead of the select and that the item becomes an option.
 */
using System.Collections;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Halcyon.Mvc.Helpers;
using Xunit;

namespace Backend.Tests.Mvc
{
    public class SelectHelperTests
    {
        public class Model
        {
            public string Day { get; set; }
        }

        // A context of its own, as in JsonResultTests.
        private class Context : HttpContextBase
        {
            /// <summary>
            /// Items is backed by a Hashtable because HttpContextBase throws
            /// NotImplementedException for any member left alone.
            /// </summary>
            private readonly IDictionary items = new Hashtable();
            public override IDictionary Items { get { return items; } }
        }

        [Fact]
        public void ALabelledDropDownFormShowsTheLabelAndTheList()
        {
            var context = new Context();
            // TextWriter.Null discards anything written straight to the view, so only the string
            // the helper returns is checked.
            var html = new HtmlHelper<Model>(new ViewContext { HttpContext = context, ViewData = new ViewDataDictionary<Model>(new Model()), Writer = TextWriter.Null, RouteData = new RouteData() }, new ViewPage());
            var url = new UrlHelper(new RequestContext(context, new RouteData()), new RouteCollection());

            var form = html.DropDownListFormFor(url, "Index", "Jobs", m => m.Day, new[] { new SelectListItem { Text = "Monday", Value = "1" } }, "Day & time").ToString();

            Assert.Contains("Day &amp; time <select", form);
            Assert.Contains("<option value=\"1\">Monday</option>", form);
        }
    }
}
