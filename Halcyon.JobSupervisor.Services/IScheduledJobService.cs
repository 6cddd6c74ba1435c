namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// Reads and changes the day's scheduled jobs.
	/// </summary>
	public interface IScheduledJobService : IJobSupervisorServiceBase
	{
	}
}
