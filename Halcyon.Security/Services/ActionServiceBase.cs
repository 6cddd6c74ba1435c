/*
 * Provides an abstract service for actions scoped to one application id. Reads go through
 * ActionRepository, either by id or filtered to the application's actions. Derived classes supply
 * the default action list that InitializeActions writes. Validation only reports errors already
 * recorded in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Halcyon.Data;
using Halcyon.Misc;
using Halcyon.Security.Entities;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Repository;

namespace Halcyon.Security.Services {
	public abstract class ActionServiceBase<TAction> : SecurityServiceBase<TAction, ActionRepository<TAction>>, IActionServiceBase<TAction>
		where TAction : Entities.Action, IAction, new() {
		#region Fields

		protected Guid applicationId;

		#endregion Fields

		#region Constructors

		public ActionServiceBase(Guid applicationId, ActionRepository<TAction> repository)
			: this(applicationId, null, repository) { }

		public ActionServiceBase(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, ActionRepository<TAction> repository)
			: base(validationDictionary, repository) {
			this.applicationId = applicationId;
		}

		#endregion Constructors
		#region Methods

		#region Actions

		public TAction GetAction(ShortGuid actionId) {
			// The lookup uses a new TAction that has only ActionId set, so only the id is given to
			// the repository's Select.
			return repository.Select(new TAction() { ActionId = actionId });
		}

		public IEnumerable<TAction> GetActions() {
			return repository.SelectAll(this.applicationId);
		}

		public IEnumerable<TAction> GetActionsByGroupAndCategory(int group, int category) {
			// Every action of the application is loaded first and then filtered by group and
			// category in memory. ToList keeps the result from re-running the query each time it
			// is enumerated.
			return repository.SelectAll(this.applicationId).Where(r => r.Group == group && r.Category == category).ToList();
		}

		public void InitializeActions() {
			System.Collections.Generic.List<TAction> actions = this.GetDefaultActions();

			// Each default action is inserted with its own repository call, in list order.
			for (int i = 0; i < actions.Count; i++) {
				repository.Insert(actions[i]);
			}
		}

		public abstract List<TAction> GetDefaultActions();

		#endregion Actions

		public override bool Validate(TAction entity, Halcyon.Data.ValidationMode mode) {
			// No entity rules are checked here. Without a dictionary every entity passes.
			if (this.validationDictionary != null) {
				return this.validationDictionary.IsValid;
			} else {
				return true;
			}
		}

		#endregion Methods
	}
}
