/*
 * Generic view model for creating or editing one role: its name, description, default flag and id.
 * It also carries lists of actions and users, each with a matching string of ids. Validation and
 * labels come from data annotations that use the role resource strings.
 */
namespace Halcyon.Mvc.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Halcyon.Misc;
    using Halcyon.Security.Entities;

    public class RoleViewModel<TAction> where TAction : Security.Entities.Action, Security.Interfaces.IAction, new()
    {
        public List<TAction> Actions { get; set; }
        /// <summary>
        /// Free-form string alongside Actions; its format is not set by this class.
        /// </summary>
        public string ActionIds { get; set; }
        
        [Required(ErrorMessageResourceName = "DescriptionCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.Role))]
        public string Description { get; set; }
        
        [Display(Name = "DefaultRole", ResourceType = typeof(Strings.Mvc.Role))]
        public bool IsDefault { get; set; }
        
        /// <summary>
        /// Required, at most 50 characters, labelled from the role resources.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(Strings.Mvc.Role))]
        [StringLength(50)]
        [Required(ErrorMessageResourceName = "NameCannotBlank", ErrorMessageResourceType = typeof(Strings.Mvc.Role))]
        public string Name { get; set; }
        
        public ShortGuid RoleId { get; set; }
        
        /// <summary>
        /// String counterpart of Users, parsed elsewhere if at all.
        /// </summary>
        public string UserIds { get; set; }
        
        public List<User> Users { get; set; }
    }
}
