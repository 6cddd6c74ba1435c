namespace Halcyon.Mvc.Validation
{
    using System.Web.Mvc;

    /// <summary>
    /// The client rule GreaterOrEqualThanAttribute emits: type "greaterorequalthan" with the other
    /// property's name as parameter "otherproperty".
    /// </summary>
    public class ModelClientValidationGreaterOrEqualThanRule : ModelClientValidationRule
    {
        public ModelClientValidationGreaterOrEqualThanRule(string errorMessage, string otherProperty)
        {
            ErrorMessage = errorMessage;
            ValidationType = "greaterorequalthan";
            ValidationParameters["otherproperty"] = otherProperty;
        }
    }
}
