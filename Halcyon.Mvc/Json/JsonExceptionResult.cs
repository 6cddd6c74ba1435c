/*
 * Turns an exception into a JSON error response by subclassing JsonResultBase, whose ExecuteResult
 * calls GetStatusCode, then GetObject, and writes the serialized object. The body carries the
 * exception's rendered inner exceptions, its Source and its full type name, always with status
 * 400.
 */
using System;
using System.Net;

using Halcyon.Misc;

namespace Halcyon.Mvc.Json
{
    public class JsonExceptionResult : JsonResultBase
    {
        //------------------------------------------------
        // Fields
        //------------------------------------------------
        private readonly int chunkSize;

        private readonly Exception exception;

        //------------------------------------------------
        // Methods
        //------------------------------------------------
        protected internal override object GetObject()
        {
            // chunkSize is passed to the HTML rendering of inner exceptions; the one-argument
            // constructor sets it to 100.
            return new
            {
                error = exception.GetInnerExceptionsAsHtml(chunkSize),
                source = exception.Source,
                type = exception.GetType().FullName
            };
        }

        protected internal override HttpStatusCode GetStatusCode()
        {
            return HttpStatusCode.BadRequest;
        }

        //------------------------------------------------
        // Ctor
        //------------------------------------------------
        public JsonExceptionResult(Exception exception) : this(exception, 100) { }
        public JsonExceptionResult(Exception exception, int chunkSize)
        {
            this.chunkSize = chunkSize;
            this.exception = exception;
        }
    }
}
