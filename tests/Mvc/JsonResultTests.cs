/*
 * Runs a JsonExceptionResult against a hand-built HTTP context and checks the status code and JSON
 * body it writes for a nested exception. Execute wraps a fresh Context in a ControllerContext,
 * runs the result, and hands back the fake response together with the writer that caught its
 * output.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Halcyon.Mvc.Json;
using Xunit;

namespace Backend.Tests.Mvc
{
    public class JsonResultTests
    {
        // A context of its own: a real HttpContext would switch Mono's configuration over to
        // web.config for every later test.
        private class Response : HttpResponseBase
        {
            /// <summary>
            /// Every Write call lands here, so the test can read the whole body the result
            /// produced.
            /// </summary>
            public readonly StringWriter Body = new StringWriter();
            /// <summary>
            /// These are plain settable properties because HttpResponseBase members throw
            /// NotImplementedException unless they are overridden.
            /// </summary>
            public override int StatusCode { get; set; }
            public override bool TrySkipIisCustomErrors { get; set; }
            public override void Write(string s) { Body.Write(s); }
        }

        private class Context : HttpContextBase
        {
            public readonly Response Sent = new Response();
            public override HttpResponseBase Response { get { return Sent; } }
        }

        private static (Response, StringWriter) Execute(ActionResult result)
        {
            var context = new Context();
            result.ExecuteResult(new ControllerContext { HttpContext = context });
            return (context.Sent, context.Sent.Body);
        }

        [Fact]
        public void AnExceptionAnswers400WithItsMessages()
        {
            var (response, body) = Execute(new JsonExceptionResult(new InvalidOperationException("outer", new Exception("Requested date is outside valid range."))));

            Assert.Equal(400, response.StatusCode);
            // The outer message comes first, then the inner one, joined by <br/>.
            Assert.Contains("\"error\":\"outer<br/>Requested date is outside valid range.\"", body.ToString());
            Assert.Contains("System.InvalidOperationException", body.ToString());
        }
    }
}
