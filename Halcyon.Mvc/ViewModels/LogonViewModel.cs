/*
 * Carries a sign-in form between view and controller, with data annotation attributes that drive
 * model validation and field labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Halcyon.Mvc.ViewModels
{
    public class LogonViewModel
    {
        private string _Error;
        private bool _SelfRegister;
        private string _Password;
        private bool _RememberMe;
        private string _ReturnUrl;
        private string _UserName;

        public string Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        public bool SelfRegister
        {
            get { return _SelfRegister; }
            set { _SelfRegister = value; }
        }

        /// <summary>
        /// Model validation fails with this message when Password is null or empty.
        /// </summary>
        [Required(ErrorMessage = "Password Is Required")]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// Label text that display helpers use for this field.
        /// </summary>
        [Display(Name = "Remember Me")]
        public bool RememberMe
        {
            get { return _RememberMe; }
            set { _RememberMe = value; }
        }

        public string ReturnUrl
        {
            get { return _ReturnUrl; }
            set { _ReturnUrl = value; }
        }

        /// <summary>
        /// Both attributes apply: the label reads "User Name", and an empty value fails validation
        /// with the given message.
        /// </summary>
        [Display(Name = "User Name")]
        [Required(ErrorMessage = "User Name Is Required")]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
    }
}
