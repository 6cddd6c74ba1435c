/*
 * Holds a group's name and description as a plain EntityBase entity; JobSchedule builds on it.
 */
using Halcyon.Data.Entities;
namespace Halcyon.JobSupervisor.Services {
	public class JobGroup : EntityBase {
		string name;
		string description;
		public string Name {
			get { return name; }
			set { name = value; }
		}
		public string Description {
			get { return description; }
			set { description = value; }
		}
	}
}
