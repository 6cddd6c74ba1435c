/*
 * Reports model binding errors as JSON. When the dictionary exists and is invalid, the body is an
 * object with an errors member built by ModelStateWrapper and the status is 400; otherwise the
 * body is null and the status is 200.
 */
using System.Net;
using System.Web.Mvc;

using Halcyon.Mvc.Validation;

namespace Halcyon.Mvc.Json
{
    /// <summary>
    /// Represents model binding errors in a ModelStateDictionary
    /// </summary>
    public class JsonModelState : JsonResultBase
    {
        //--------------------------------------------------------------------
        // Fields
        //--------------------------------------------------------------------
        private ModelStateDictionary modelState;

        //--------------------------------------------------------------------
        // Methods
        //--------------------------------------------------------------------
        protected internal override object GetObject()
        {
            // A null dictionary counts as valid, so JsonConvert serializes the null result as the
            // text null.
            return (modelState != null && !modelState.IsValid)
                ? new { errors = new ModelStateWrapper(modelState).GetErrors() }
                : null;
        }
        protected internal override HttpStatusCode GetStatusCode()
        {
            // Must keep the same test as GetObject so that status and body agree.
            return (modelState != null && !modelState.IsValid)
                ? HttpStatusCode.BadRequest
                : HttpStatusCode.OK;
        }
  
        //--------------------------------------------------------------------
        // Ctor
        //--------------------------------------------------------------------
        public JsonModelState(ModelStateDictionary modelState)
        {
            this.modelState = modelState;
        }
    }
}
