using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services.Providers
{
    /// <summary>
    /// A socket connection to the job scheduler's spool server.
    /// </summary>
    public class SpoolConnection : SocketConnection
    {
        public SpoolConnection() { }

        public SpoolConnection(string connectionString)
            : base(connectionString)
        { }
    }
}
