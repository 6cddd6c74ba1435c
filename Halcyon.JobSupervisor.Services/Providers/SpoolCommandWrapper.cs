using Halcyon.Data.Repository;

namespace Halcyon.JobSupervisor.Services.Providers
{
    /// <summary>
    /// Runs spool commands as they are; the server's errors reach the caller unchanged.
    /// </summary>
    public class SpoolCommandWrapper : CommandWrapper<SpoolCommand>
    {
        public override int ExecuteNonQuery(SpoolCommand command)
        {
            return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar(SpoolCommand command)
        {
            return command.ExecuteScalar();
        }
    }
}
