using Halcyon.JobSupervisor.Services.Providers.DTOs;

namespace Halcyon.JobSupervisor.Services {
    public interface IJobSupervisorServiceBase {
        /// <summary>
        /// Opens a connection to the IBM i to manage spooled file functionality.
        /// </summary>
        /// <returns>
        /// The session information associated with this session.
        /// </returns>
        SessionInfo StartSession(string systemName, string sessionKey,   string userName, string password);

        /// <summary>
        /// Closes an established connection to the IBM i.
        /// </summary>
        /// <param name="sessionId">
        /// The sessionId retrieved from StartSession
        /// </param>
        void StopSession(int sessionId);
    }
}
