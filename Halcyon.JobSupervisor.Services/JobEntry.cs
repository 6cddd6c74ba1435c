/*
 * Holds a job's number and description as a plain EntityBase data entity with unchecked settable
 * properties.
 */
using Halcyon.Data.Entities;
namespace Halcyon.JobSupervisor.Services {
	public class JobEntry : EntityBase {
		ushort jobNumber;
		string description;
		public ushort JobNumber {
			get { return jobNumber; }
			set { jobNumber = value; }
		}
		public string Description {
			get { return description; }
			set { description = value; }
		}
	}
}
