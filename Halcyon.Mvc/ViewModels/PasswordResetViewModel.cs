/*
 * Carries a new password and its confirmation for a password reset, with length and match rules
 * checked by model validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Halcyon.Misc;

namespace Halcyon.Mvc.ViewModels
{
    public class PasswordResetViewModel
    {
        private string _ConfirmPassword;
        private string _Error;
        private string _Password;
        private ShortGuid _RequestId;
        private ShortGuid _UserId;
        private string _UserName;

        [Display(Name = "Confirm Password")]
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessage = "The Password and Confirmation Password do not match.")]
        [DataType(DataType.Password)]
        public string ConfirmPassword { get { return _ConfirmPassword; } set { _ConfirmPassword = value; } }

        public string Error { get { return _Error; } set { _Error = value; } }

        [Display(Name = "New Password")]
        [Required]
        [DataType(DataType.Password)]
        [StringLength(100, MinimumLength = 6, ErrorMessage = "The {0} Must Be At Least {2} Characters Long.")]
        public string Password { get { return _Password; } set { _Password = value; } }

        public ShortGuid RequestId { get { return _RequestId; } set { _RequestId = value; } }

        public ShortGuid UserId { get { return _UserId; } set { _UserId = value; } }

        [Display(Name = "User Name")]
        public string UserName { get { return _UserName; } set { _UserName = value; } }
    }
}
