/*
 * Binds a comma-separated request value into an array of ShortGuid, or returns null when no value
 * was posted.
 */
using System.Linq;
using System.Web.Mvc;
using Halcyon.Misc;
namespace Halcyon.Mvc.Binders
{
    public class ShortGuidArrayBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            if (value != null)
            {
                var stringGuids = value.AttemptedValue;
                if (stringGuids != null)
                {
                    // Example: "a,b" gives two items; entries are not trimmed, and empty entries
                    // such as the middle one in "a,,b" are kept.
                    var guids = stringGuids.Split(',');

                    return guids.Select<string, ShortGuid>(g => new ShortGuid(g)).ToArray();
                }
            }

            return null;
        }
    }
}
