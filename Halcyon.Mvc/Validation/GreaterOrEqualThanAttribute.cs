/*
 * Validates server side and client side that a property's value is greater than or equal to
 * another property of the same model, whose name is passed to the constructor. On the server,
 * IsValid reads the other property by reflection and compares the two values; it skips the check
 * when either value is null or not IComparable. On failure it stores the other property's display
 * name in a field before formatting the message. GetClientValidationRules builds the matching
 * client rule from the same message and property name.
 */
namespace Halcyon.Mvc.Validation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Reflection;
    using System.Web.Mvc;

    /// <summary>
    /// gives you client side and server side validation for the greaterthaneq operation for a specific field value
    ///  If the value is empty than no validation will be enforced. For that use (other properties)
    ///  [Required]
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GreaterOrEqualThanAttribute : ValidationAttribute, IClientValidatable
    {
        /// <summary>
        /// {0} receives the validated field's display name and {1} the other property's description
        /// or name.
        /// </summary>
        private const string DefaultErrorMessage = "The {0} must be greater or equal than the {1}.";
        /// <summary>
        /// Empty until IsValid reports a failure; the message then shows this display name, and
        /// before that the raw OtherProperty name.
        /// </summary>
        private string OtherPropertyDesc;

        public string OtherProperty { get; private set; }

        // this is the constructor for the attribute when the user specified the value with which to compare
        public GreaterOrEqualThanAttribute(string otherProperty) : base(DefaultErrorMessage)
        {
            // An empty name is rejected too, with ArgumentNullException in both cases.
            if (string.IsNullOrEmpty(otherProperty))
            {
                throw new ArgumentNullException("otherProperty");
            }
            this.OtherProperty = otherProperty;
        }

        public override string FormatErrorMessage(string name)
        {
            // With name "End Date" and no stored description, this gives "The End Date must be
            // greater or equal than the StartDate."
            return string.Format(this.ErrorMessageString, name, string.IsNullOrEmpty(this.OtherPropertyDesc) ? this.OtherProperty : this.OtherPropertyDesc);
        }

        protected string GetOtherDisplayName(ValidationContext validationContext)
        {
            // No model accessor is passed, so only type-level metadata for OtherProperty on the
            // validated object's type is looked up.
            ModelMetadata metaData = ModelMetadataProviders.Current.GetMetadataForProperty(null /* modelAccessor */, validationContext.ObjectType, OtherProperty);

            if (metaData != null)
            {
                return metaData.GetDisplayName();
            }

            return OtherProperty;
        }

        protected IComparable GetSecondComparable(ValidationContext validationContext)
        {            
            // A missing property gives null here, and IsValid then skips validation.
            PropertyInfo otherProp = validationContext.ObjectType.GetProperty(OtherProperty);

            if (otherProp != null)
            {
                var otherValue = otherProp.GetValue(validationContext.ObjectInstance, null);

                // A null value, or one that is not IComparable, also becomes null and disables the
                // check.
                return otherValue as IComparable;
            }

            return null;
        }

        protected override ValidationResult IsValid(object firstValue, ValidationContext validationContext)
        {
            IComparable firstComparable = firstValue as IComparable;
            IComparable secondComparable = GetSecondComparable(validationContext);

            // An empty value on either side passes; [Required] must enforce presence.
            if (firstComparable != null && secondComparable != null)
            {
                // Only a strictly smaller value fails: 5 against 5 gives 0 and passes, 3 against 5
                // gives a negative result and fails.
                if (firstComparable.CompareTo(secondComparable) < 0)
                {
                    OtherPropertyDesc = GetOtherDisplayName(validationContext);
                    return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
                }
            }

            return ValidationResult.Success;
        }
        
        // Implement IClientValidatable for client side validation
        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The message is built with the view metadata's display name.
            yield return new ModelClientValidationGreaterOrEqualThanRule(
                FormatErrorMessage(metadata.GetDisplayName()), 
                OtherProperty);
        }
    }
}
