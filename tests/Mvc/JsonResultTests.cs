using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Halcyon.Mvc.Json;
using Xunit;

namespace Backend.Tests.Mvc
{
    public class JsonResultTests
    {
        private static (HttpResponse, StringWriter) Execute(ActionResult result)
        {
            var body = new StringWriter();
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/Jobs/_MonthSummary", ""), new HttpResponse(body));
            var controllerContext = new ControllerContext(new HttpContextWrapper(context), new RouteData(), new EmptyController());
            result.ExecuteResult(controllerContext);
            return (context.Response, body);
        }

        private class EmptyController : Controller { }

        [Fact]
        public void AnExceptionAnswers400WithItsMessages()
        {
            var (response, body) = Execute(new JsonExceptionResult(new InvalidOperationException("outer", new Exception("Requested date is outside valid range."))));

            Assert.Equal(400, response.StatusCode);
            Assert.Contains("\"error\":\"outer<br/>Requested date is outside valid range.\"", body.ToString());
            Assert.Contains("System.InvalidOperationException", body.ToString());
        }

        [Fact]
        public void AnObjectAnswers200AsJson()
        {
            var (response, body) = Execute(new JsonNetResult(new { Data = new[] { 1, 2 }, TotalCount = 7 }));

            Assert.Equal(200, response.StatusCode);
            Assert.Equal("{\"Data\":[1,2],\"TotalCount\":7}", body.ToString());
        }
    }
}
