/*
 * Abstract view model for creating a user, generic over the action type and an action-list type
 * that must be constructible. Data annotations declare server and client rules: required fields,
 * length limits and a password confirmation that must match. All messages and labels come from the
 * user resource strings. The constructor sets Gender to NotSpecified before model binding runs.
 */
namespace Halcyon.Mvc.ViewModels
{
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;
    using Halcyon.Security;

    public abstract class UserCreateViewModel<TAction, TActionList> where TAction : Security.Entities.Action, Security.Interfaces.IAction, new()
        where TActionList : Halcyon.Security.DTOs.ActionList<TAction>, new()
    {
        #region Constructors (1)

        /// <summary>
        /// Sets Gender explicitly so a form that posts no gender still holds NotSpecified rather
        /// than the enum's default value.
        /// </summary>
        public UserCreateViewModel()
        {
            Gender = Gender.NotSpecified;
        }

        #endregion Constructors

        #region Properties (8)

        public TActionList Actions { get; set; }

        /// <summary>
        /// Must equal Password exactly and, like it, be 6 to 100 characters; each rule reports its
        /// own resource message.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessageResourceName = "PasswordsDoNotMatch", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Required(ErrorMessageResourceName = "ConfirmCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [StringLength(100, MinimumLength = 6, ErrorMessageResourceName = "MinPasswordLength", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [DataType(DataType.Password)]
        [Display(Name = "ConfirmPassword", ResourceType = typeof(Strings.Mvc.User))]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Required; the DataType marks it as an email address for rendering.
        /// </summary>
        [Display(Name = "EmailAddress", ResourceType = typeof(Strings.Mvc.User))]
        [DataType(DataType.EmailAddress)]
        [Required(ErrorMessageResourceName = "EmailCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        public string Email { get; set; }
        
        /// <summary>
        /// Optional, but limited to 50 characters when given.
        /// </summary>
        [StringLength(50)]
        [Display(Name = "FirstName", ResourceType = typeof(Strings.Mvc.User))]
        public string FirstName { get; set; }
        
        /// <summary>
        /// Required, unlike FirstName, and also capped at 50 characters.
        /// </summary>
        [Required(ErrorMessageResourceName = "LastNameCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Display(Name = "LastName", ResourceType = typeof(Strings.Mvc.User))]
        [StringLength(50)]
        public string LastName { get; set; }
        
        /// <summary>
        /// Password field of 6 to 100 characters; a 5-character entry fails with MinPasswordLength.
        /// </summary>
        [DataType(DataType.Password)]
        [StringLength(100, MinimumLength = 6, ErrorMessageResourceName = "MinPasswordLength", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Required(ErrorMessageResourceName = "PasswordCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Display(Name = "Password", ResourceType = typeof(Strings.Mvc.User))]
        public string Password { get; set; }
        
        [Display(Name = "Gender", ResourceType = typeof(Strings.Mvc.User))]
        public Gender Gender { get; set; }
        
        /// <summary>
        /// Required and capped at 20 characters, shorter than the name fields.
        /// </summary>
        [StringLength(20)]
        [Required(ErrorMessageResourceName = "UserNameCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Display(Name = "UserName", ResourceType = typeof(Strings.Mvc.User))]
        public string UserName { get; set; }

        #endregion Properties
    }
}
