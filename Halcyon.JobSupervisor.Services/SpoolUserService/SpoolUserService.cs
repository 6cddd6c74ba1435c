/*
 * Gives web user services for spool sessions by binding the generic web user base class to
 * SpoolSession and SpoolUserState, and exposes the current user's device id.
 */
using System;
using Halcyon.Data.Interfaces;
using Halcyon.JobSupervisor.Services.Providers.DTOs;
using Halcyon.Misc;
using Halcyon.Security.DTOs;
using Halcyon.Security.Repository;
using Halcyon.Web.Services;

namespace Halcyon.JobSupervisor.Services.SpoolUserService {
    public class SpoolUserService : WebUserServiceBase<DummyAction, ActionList<DummyAction>, SpoolSession, SpoolUserState> {
        /// <summary>
        /// Creates a new UserRepository when none is given.
        /// </summary>
        public SpoolUserService(Guid applicationId) : base(applicationId, new UserRepository()) { }
        /// <summary>
        /// Passes no validation dictionary to the base class.
        /// </summary>
        public SpoolUserService(Guid applicationId, UserRepository repository) : base(applicationId, null, repository) { }
        public SpoolUserService(Guid applicationId, IValidationDictionary validationDictionary, UserRepository repository) : base(applicationId, validationDictionary, repository) {}

        /// <summary>
        /// Returns ShortGuid.Empty when there is no user state, so callers test for Empty rather
        /// than null.
        /// </summary>
        public static ShortGuid GetDeviceId() {
            var userState = GetUserState();
            return userState != null ? userState.DeviceId : ShortGuid.Empty;
        }
    }
}
