using Halcyon.Data.Entities;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// Whether the scheduler's control monitor and reply monitor are running.
	/// </summary>
	public class MonitorState : EntityBase
	{
		public bool control { get; set; }

		public bool reply { get; set; }
	}
}
