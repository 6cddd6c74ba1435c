/*
 * Holds the email address for a password recovery request, which is required and marked as an
 * email data type.
 */
using System.ComponentModel.DataAnnotations;

namespace Halcyon.Mvc.ViewModels
{
    public class PasswordRecoveryViewModel
    {
        private string _Email;
        private string _Error;

        [Display(Name = "Email Address")]
        [Required]
        [DataType(DataType.EmailAddress)]
        public string Email { get { return _Email; } set { _Email = value; } }
        public string Error { get { return _Error; } set { _Error = value; } }
    }
}
