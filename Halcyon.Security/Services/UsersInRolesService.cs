/*
 * Lists, for one application, the users in a role or the roles of a user as comma-separated id
 * strings read from UsersInRolesRepository. Validation adds no rules and only reports errors
 * already recorded.
 */
using System;
using Halcyon.Data;
using Halcyon.Security.Entities;
using Halcyon.Security.Repository;
using Halcyon.Misc;
using System.Linq;

namespace Halcyon.Security.Services {
	public class UsersInRolesService : SecurityServiceBase<UsersInRoles, UsersInRolesRepository>, IUsersInRolesService, IDisposable {
		#region Fields

		protected Guid applicationId;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates its own repository and uses no validation dictionary.
		/// </summary>
		public UsersInRolesService(Guid applicationId)
			: this(applicationId, new UsersInRolesRepository()) { }

		public UsersInRolesService(Guid applicationId, UsersInRolesRepository repository)
			: this(applicationId, null, repository) { }

		public UsersInRolesService(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, UsersInRolesRepository repository)
			: base(validationDictionary, repository) {
			this.applicationId = applicationId;
		}

		#endregion Constructors

		#region Methods

		#region Users

		/// <summary>
		/// An empty role id returns null without a query. With a valid id the user ids are joined
		/// by commas, so two users give "id1,id2" and no users give an empty string.
		/// </summary>
		public string GetUsersForRole(ShortGuid roleId) {
			if (roleId != ShortGuid.Empty) {
				return string.Join(",", repository.SelectByRole(applicationId, roleId).Select(u => u.UserId));
			} else {
				return null;
			}
		}

		/// <summary>
		/// Works the same way as GetUsersForRole, but starts from a user id and joins that user's
		/// role ids.
		/// </summary>
		public string GetRolesForUser(ShortGuid userId) {
			if (userId != ShortGuid.Empty) {
				return string.Join(",", repository.SelectByUser(applicationId, userId).Select(u => u.RoleId));
			} else {
				return null;
			}
		}

		#endregion Users

		#region Clean Up

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		#endregion Clean Up

		#region Data Validation

		/// <summary>
		/// Without a validation dictionary every entity passes.
		/// </summary>
		public override bool Validate(UsersInRoles entity, Halcyon.Data.ValidationMode mode) {
			if (this.validationDictionary != null) {
				return this.validationDictionary.IsValid;
			} else {
				return true;
			}
		}

		#endregion Data Validation

		#endregion Methods
	}
}
