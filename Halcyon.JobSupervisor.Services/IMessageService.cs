namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// Reads job message logs.
	/// </summary>
	public interface IMessageService : IJobSupervisorServiceBase
	{
	}
}
