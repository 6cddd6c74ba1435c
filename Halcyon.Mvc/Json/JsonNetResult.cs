/*
 * Keeps the object passed to the constructor and returns it from GetObject, with GetStatusCode
 * fixed at OK, so every instance answers with status 200 and that object.
 */
using System.Net;

namespace Halcyon.Mvc.Json
{
    /// <summary>
    /// Answers 200 with the object written by Json.NET.
    /// </summary>
    public class JsonNetResult : JsonResultBase
    {
        //------------------------------------------------
        // Fields
        //------------------------------------------------
        private readonly object data;

        //------------------------------------------------
        // Methods
        //------------------------------------------------
        protected internal override object GetObject()
        {
            return data;
        }

        protected internal override HttpStatusCode GetStatusCode()
        {
            // The status is fixed and does not depend on the object, so even null data gives 200.
            return HttpStatusCode.OK;
        }

        //------------------------------------------------
        // Ctor
        //------------------------------------------------
        public JsonNetResult(object data)
        {
            // Kept exactly as given, including null.
            this.data = data;
        }
    }
}
