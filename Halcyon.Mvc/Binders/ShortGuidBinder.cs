/*
 * Binds one request value into a ShortGuid, returning ShortGuid.Empty rather than null when the
 * value is missing.
 */
using System.Web.Mvc;
using Halcyon.Misc;
namespace Halcyon.Mvc.Binders
{
    public class ShortGuidBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            if (value != null)
            {
                var s = value.AttemptedValue;
                if (s != null)
                    try
                    {
                        // Any exception from the ShortGuid constructor is swallowed, so malformed
                        // input also yields ShortGuid.Empty.
                        return new ShortGuid(s);
                    }
                    catch
                    {
                    }
            }

            return ShortGuid.Empty;
        }
    }
}
