/*
 * Default model binder that builds a ShortGuid from the raw submitted string when the model type
 * is named ShortGuid, and otherwise leaves binding to DefaultModelBinder.
 */
using System.ComponentModel;
using System.Web.Mvc;
using Halcyon.Misc;

namespace Halcyon.Mvc.Binders
{
    public class HalModelBinder : DefaultModelBinder
    {
        public HalModelBinder()
        {}

        protected override object GetPropertyValue(ControllerContext controllerContext, ModelBindingContext bindingContext, PropertyDescriptor propertyDescriptor, IModelBinder propertyBinder)
        {
            // The match is on the type's simple name only, not on its namespace.
            if (bindingContext.ModelType.Name == "ShortGuid")
            {
                string value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName).AttemptedValue;
                if (value != null)
                    return new ShortGuid(value);
            }

            return base.GetPropertyValue(controllerContext, bindingContext, propertyDescriptor, propertyBinder);
        }

    }
}
