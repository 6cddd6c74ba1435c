/*
 * User service for the application that adds duplicate name and email checks to the shared web
 * user service. Validate loads the stored user on update, queries the repository by name and by
 * email within the application, and records each clash in the validation dictionary. It then
 * returns that dictionary's validity.
 */
using System;
using Halcyon.Account.Services.DTOs;
using Halcyon.Account.Services.Interfaces;
using Halcyon.Data;
using Halcyon.Data.Interfaces;
using Halcyon.Security.DTOs;
using Halcyon.Security.Entities;
using Halcyon.Security.Repository;
using Halcyon.Web.Services;

namespace Halcyon.Account.Services
{
    public class TaskUserService : WebUserServiceBase<TaskAction, ActionList<TaskAction>, TaskSession, TaskUserState>, ITaskUserService
    {
        private const string EmailAlreadyExists = "A User With This Email Address Already Exists";
        private const string UserAlreadyExists = "A User With This Name Already Exists";

        public TaskUserService(Guid applicationId)
            : base(applicationId, new UserRepository())
        {
        }

        public TaskUserService(Guid applicationId, IValidationDictionary validationDictionary)
            : base(applicationId, validationDictionary, new UserRepository())
        {
        }

        /// <summary>
        /// Passes null as the validation dictionary, so Validate returns true without querying.
        /// </summary>
        public TaskUserService(Guid applicationId, UserRepository repository)
            : base(applicationId, null, repository)
        {
        }

        public TaskUserService(Guid applicationId, IValidationDictionary validationDictionary, UserRepository repository)
            : base(applicationId, validationDictionary, repository)
        {
        }

        public override bool Validate(User entity, ValidationMode mode)
        {
            if (validationDictionary != null)
            {
                User original = null;

                // Only updates load the stored copy; if the id is not found, original stays null
                // and both duplicate checks are skipped.
                if (mode == ValidationMode.Update)
                {
                    original = repository.Select(entity.UserId);
                }

                // On update, checks run only when the stored user differs from the new one by
                // Equals. For example, inserting a name another user already has makes
                // SelectByName non-null and adds a UserName error.
                if ((mode == ValidationMode.Insert || original != null && !original.Equals(entity)) && (repository.SelectByName(applicationId, entity.UserName, entity.UserId) != null))
                {
                    validationDictionary.AddError("UserName", UserAlreadyExists);
                }

                if ((mode == ValidationMode.Insert || original != null && !original.Equals(entity)) && (repository.SelectByEmail(applicationId, entity.Email, entity.UserId) != null))
                {
                    validationDictionary.AddError("Email", EmailAlreadyExists);
                }

                return validationDictionary.IsValid;
            }
            return true;
        }
    }
}
