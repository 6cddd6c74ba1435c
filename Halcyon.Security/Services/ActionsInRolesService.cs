/*
 * Returns the actions assigned to a role within one application as a comma-separated string of
 * action ids. Validation adds no rules and only reports errors already recorded.
 */
using System;
using Halcyon.Data;
using Halcyon.Security.Entities;
using Halcyon.Misc;
using Halcyon.Security.Repository;
using System.Linq;

namespace Halcyon.Security.Services {
	public class ActionsInRolesService : SecurityServiceBase<ActionsInRoles, ActionsInRolesRepository>, IActionsInRolesService, IDisposable {
		#region Fields

		protected Guid applicationId;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates its own ActionsInRolesRepository and uses no validation dictionary.
		/// </summary>
		public ActionsInRolesService(Guid applicationId)
			: this(applicationId, new ActionsInRolesRepository()) { }

		public ActionsInRolesService(Guid applicationId, ActionsInRolesRepository repository)
			: this(applicationId, null, repository) { }

		public ActionsInRolesService(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, ActionsInRolesRepository repository)
			: base(validationDictionary, repository) {
			this.applicationId = applicationId;
		}

		#endregion Constructors

		#region Methods

		#region Actions

		public string GetActionsForRole(ShortGuid roleId) {
			// An empty role id returns null and the repository is not called. A role with no
			// actions gives an empty string. Two actions with ids a and b give "a,b".
			if (roleId != ShortGuid.Empty) {
				return string.Join(",", repository.SelectByRole(applicationId, roleId).Select(a => a.ActionId));
			} else {
				return null;
			}
		}
		#endregion Actions

		#region Clean Up

		/// <summary>
		/// Only forwards to the base, so disposal is handled there.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		#endregion Clean Up

		#region Data Validation

		/// <summary>
		/// Without a validation dictionary every entity passes.
		/// </summary>
		public override bool Validate(ActionsInRoles entity, Halcyon.Data.ValidationMode mode) {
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
