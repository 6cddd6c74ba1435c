/*
 * Action service for TaskAction bound to one application id; constructors default to a new
 * ActionRepository when none is given.
 */
using System;
using System.Collections.Generic;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Services;
using Halcyon.Security.Repository;
using Halcyon.Security.Entities;


namespace Halcyon.Account.Services
{
    public class TaskActionService : ActionServiceBase<TaskAction>
    {
        public TaskActionService(Guid applicationId) : base(applicationId, new ActionRepository<TaskAction>()) {}

        public TaskActionService(Guid applicationId, ActionRepository<TaskAction> repository)
            : base(applicationId, repository) { }

        public TaskActionService(Guid applicationId, IValidationDictionary validationDictionary, ActionRepository<TaskAction> repository)
            : base(applicationId, validationDictionary, repository) { }

        /// <summary>
        /// Returns a new empty list on each call, so no actions are supplied as defaults.
        /// </summary>
        public override List<TaskAction> GetDefaultActions()
        {
            return new List<TaskAction>();
        }
    }
}
