/*
 * Base for JSON results whose status and body come from two abstract hooks; ExecuteResult sets the
 * status code first, then writes the serialized body directly to the response.
 */
using System;
using System.Net;
using System.Web.Mvc;

using Newtonsoft.Json;

namespace Halcyon.Mvc.Json
{
    public abstract class JsonResultBase : JsonResult
    {
        //------------------------------------------------
        // Methods
        //------------------------------------------------
        protected internal abstract object GetObject();
        protected internal abstract HttpStatusCode GetStatusCode();

        //------------------------------------------------
        // ExecuteResult
        //------------------------------------------------
        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null) { throw new ArgumentNullException("context"); }

            var response = context.HttpContext.Response;
            response.StatusCode = (int)GetStatusCode();
            // Keeps IIS from swapping error statuses such as 400 for its custom error page, so the
            // JSON body reaches the client.
            response.TrySkipIisCustomErrors = true;
            response.Write(JsonConvert.SerializeObject(GetObject()));
        }

        #region Ctor
        protected JsonResultBase() { }
        #endregion
    }
}
