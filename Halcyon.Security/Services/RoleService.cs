/*
 * Handles roles for one application. Lookup by name and full inserts or updates go to
 * RoleRepository, with the service's application id added. Validate checks for duplicate names and
 * records an error under "rolePage|0|Name".
 */
using System;
using Halcyon.Data;
using Halcyon.Security.Entities;
using Halcyon.Security.Repository;
using Halcyon.Misc;

namespace Halcyon.Security.Services {
	public class RoleService : SecurityServiceBase<Role, RoleRepository>, IRoleService {
		#region Fields

		protected Guid applicationId;

		#endregion Fields

		#region Constructors

		public RoleService(Guid applicationId)
			: this(applicationId, new RoleRepository()) { }

		public RoleService(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary)
			: this(applicationId, validationDictionary, new RoleRepository()) { }

		public RoleService(Guid applicationId, RoleRepository repository)
			: this(applicationId, null, repository) { }

		public RoleService(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, RoleRepository repository)
			: base(validationDictionary, repository) {
			this.applicationId = applicationId;
		}

		#endregion Constructors

		#region Methods

		public Role GetRoleByName(string roleName) {
			// Passes null as the third argument, where Validate passes the role's own id.
			return repository.SelectByName(this.applicationId, roleName, null);
		}

		public ShortGuid InsertFull(string name, string description, bool isDefault, string actions, string users) {
			return repository.InsertFull(this.applicationId, name, description, isDefault, actions, users);
		}

		public int UpdateFull(ShortGuid roleId, string name, string description, bool isDefault, string actions, string users) {
			return repository.UpdateFull(this.applicationId, roleId, name, description, isDefault, actions, users);
		}

		#region Clean Up

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		#endregion Clean Up

		#region Data Validation

		public override bool Validate(Role entity, Halcyon.Data.ValidationMode mode) {
			if (this.validationDictionary != null) {
				Role original = null;

				// The stored role is loaded only in UpdateAll mode, so the check below can tell
				// whether the entity differs from it.
				if (mode == Halcyon.Data.ValidationMode.UpdateAll) {
					original = repository.Select(entity.RoleId);
				}

				// The name check runs on InsertAll, or on UpdateAll when the stored role exists
				// and is not equal to the entity. An empty name skips the check. In any other mode
				// no error is added.
				if ((mode == Halcyon.Data.ValidationMode.InsertAll || (original != null && !original.Equals(entity)))
					&& !string.IsNullOrEmpty(entity.Name) && repository.SelectByName(this.applicationId, entity.Name, entity.RoleId) != null) {
					this.validationDictionary.AddError("rolePage|0|Name", Strings.Security.Role.RoleAlreadyExists);
				}

				// Reports all errors in the dictionary, including ones added before this call.
				return validationDictionary.IsValid;
			} else {
				return true;
			}
		}

		#endregion Data Validation

		#endregion Methods
	}
}
