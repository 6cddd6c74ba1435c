using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Halcyon.Data.Interfaces;

namespace Halcyon.Mvc.Validation
{
    /// <summary>
    /// Lets a service's validation write its errors into a controller's ModelState.
    /// </summary>
    public class ModelStateWrapper : IValidationDictionary
    {
        private readonly ModelStateDictionary modelState;

        public ModelStateWrapper(ModelStateDictionary modelState)
        {
            this.modelState = modelState;
        }

        public void AddError(string key, string errorMessage)
        {
            modelState.AddModelError(key, errorMessage);
        }

        public int ErrorCount
        {
            get { return modelState.Values.Sum(v => v.Errors.Count); }
        }

        /// <summary>
        /// Each error as its key and message; an error with no message gives its exception's.
        /// </summary>
        public KeyValuePair<string, string>[] GetErrors()
        {
            return modelState.SelectMany(entry => entry.Value.Errors.Select(error => new KeyValuePair<string, string>(entry.Key,
                string.IsNullOrEmpty(error.ErrorMessage) && error.Exception != null ? error.Exception.Message : error.ErrorMessage))).ToArray();
        }

        public bool IsValid
        {
            get { return modelState.IsValid; }
        }
    }
}
