/*
 * Carries the sign-up form's fields. Data annotations require email, first and last name, password
 * and user name, cap their lengths, and require the confirmation to equal Password. The
 * constructor sets a starting Gender.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Halcyon.Security;
using Strings.Mvc;

namespace Halcyon.Mvc.ViewModels
{
    public class RegisterViewModel
    {
        private string _ConfirmPassword;
        private string _Email;
        private string _Error;
        private string _FirstName;
        private string _LastName;
        private string _Password;
        private Gender _Gender;
        private string _UserName;

        /// <summary>
        /// New instances, such as one for a blank form, start with Gender.Unknown.
        /// </summary>
        public RegisterViewModel()
        {
            Gender = Gender.Unknown;
        }

        /// <summary>
        /// Fully qualified to avoid a clash with System.Web.Mvc's CompareAttribute. Validation
        /// fails whenever this value differs from Password, including when it is left empty.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessage = "The Password and Confirmation Password do not match.")]
        [Display(Name = "Confirm Password")]
        [DataType(DataType.Password)]
        public string ConfirmPassword { get { return _ConfirmPassword; } set { _ConfirmPassword = value; } }

        [Display(Name = "Email Address")]
        [Required]
        [DataType(DataType.EmailAddress)]
        public string Email { get { return _Email; } set { _Email = value; } }

        public string Error { get { return _Error; } set { _Error = value; } }

        /// <summary>
        /// StringLength(50) sets only a maximum, so a one-character name passes and a 51-character
        /// one fails with the default message.
        /// </summary>
        [Display(Name = "First Name")]
        [Required]
        [StringLength(50)]
        public string FirstName { get { return _FirstName; } set { _FirstName = value; } }

        [Display(Name = "Last Name")]
        [Required]
        [StringLength(50)]
        public string LastName { get { return _LastName; } set { _LastName = value; } }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Password")]
        [StringLength(100, MinimumLength = 6, ErrorMessage = "The {0} must be at least {2} characters long.")]
        public string Password { get { return _Password; } set { _Password = value; } }

        /// <summary>
        /// With ResourceType set, Name is the name of a static string property on User, and that
        /// property's value becomes the label.
        /// </summary>
        [Display(Name = "Gender", ResourceType = typeof(User))]
        public Gender Gender { get { return _Gender; } set { _Gender = value; } }

        /// <summary>
        /// Required, with at most 20 characters and no minimum.
        /// </summary>
        [Required]
        [Display(Name = "User Name")]
        [StringLength(20)]
        public string UserName { get { return _UserName; } set { _UserName = value; } }
    }
}
