/*
 * Abstract view model for editing an existing user, with the same generic action constraints as
 * the create model. Unlike that model it has no password fields but adds approval and lock-out
 * flags and the user's ShortGuid id. Gender again starts as NotSpecified.
 */
namespace Halcyon.Mvc.ViewModels
{
    using System.ComponentModel.DataAnnotations;
    using Halcyon.Misc;
    using Halcyon.Security;

    public abstract class UserEditViewModel<TAction, TActionList> where TAction : Security.Entities.Action, Security.Interfaces.IAction, new()
        where TActionList : Halcyon.Security.DTOs.ActionList<TAction>, new()
    {
        #region Constructors (1)

        /// <summary>
        /// Keeps Gender at NotSpecified when the posted form omits it.
        /// </summary>
        public UserEditViewModel()
        {
            Gender = Gender.NotSpecified;
        }

        #endregion Constructors

        #region Properties (9)

        public TActionList Actions { get; set; }

        /// <summary>
        /// Same rules as on creation: required, at most 20 characters.
        /// </summary>
        [Display(Name = "UserName", ResourceType = typeof(Strings.Mvc.User))]
        [StringLength(20)]
        [Required(ErrorMessageResourceName = "UserNameCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        public string UserName { get; set; }
        
        [Display(Name = "EmailAddress", ResourceType = typeof(Strings.Mvc.User))]
        [Required(ErrorMessageResourceName = "EmailCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        
        [StringLength(50)]
        [Display(Name = "FirstName", ResourceType = typeof(Strings.Mvc.User))]
        public string FirstName { get; set; }
        
        [StringLength(50)]
        [Required(ErrorMessageResourceName = "LastNameCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.User))]
        [Display(Name = "LastName", ResourceType = typeof(Strings.Mvc.User))]
        public string LastName { get; set; }

        /// <summary>
        /// Labelled for display through the ApproveUser resource.
        /// </summary>
        [Display(Name = "ApproveUser", ResourceType = typeof(Strings.Mvc.User))]
        public bool IsApproved { get; set; }
        /// <summary>
        /// No label or validation attributes are applied.
        /// </summary>
        public bool IsLockedOut { get; set; }

        [Display(Name = "Gender", ResourceType = typeof(Strings.Mvc.User))]
        public Gender Gender { get; set; }
        /// <summary>
        /// Identifies the user being edited and carries no validation attributes.
        /// </summary>
        public ShortGuid UserId { get; set; }

        #endregion Properties
    }
}
