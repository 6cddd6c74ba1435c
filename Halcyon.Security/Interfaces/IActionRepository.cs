using System;
using System.Collections.Generic;
using Halcyon.Misc;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Interfaces
{
    /// <summary>
    /// Defines the functionality for a data repository accessor.
    /// </summary>
	public interface IActionRepository<TAction> : IDataRepository<TAction>, ISecurityRepositoryBase
        where TAction : Entities.Action
    {
        /// <summary>
        /// Returns all matching Actions.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        IEnumerable<TAction> SelectAll(Guid applicationId);


        /// <summary>
        /// Returns all Actions which are assigned to the specified User.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="userId">User unique identifier.</param>
        IEnumerable<TAction> SelectByUserId(Guid applicationId, ShortGuid userId);
    }
}
