/*
 * Extends a job entry with one run's schedule, start and end times, remote system, two status
 * strings and a link to its ScheduledJobGroup.
 */
using System;
using Halcyon.Data.Entities;
namespace Halcyon.JobSupervisor.Services {
	public class ScheduledJobEntry : JobEntry {
		/// <summary>
		/// Kept apart from Status below; nothing in this class ties the two together.
		/// </summary>
		string itemStatus;
		DateTime scheduleTime;
		DateTime startTime;
		DateTime endTime;
		string remoteSystem;
		string status;
		/// <summary>
		/// The setter only stores this reference and changes nothing on the group itself.
		/// </summary>
		ScheduledJobGroup group;
		public string ItemStatus {
			get { return itemStatus; }
			set { itemStatus = value; }
		}
		public DateTime ScheduleTime {
			get { return scheduleTime; }
			set { scheduleTime = value; }
		}
		public DateTime StartTime {
			get { return startTime; }
			set { startTime = value; }
		}
		public DateTime EndTime {
			get { return endTime; }
			set { endTime = value; }
		}
		public string RemoteSystem {
			get { return remoteSystem; }
			set { remoteSystem = value; }
		}
		public string Status {
			get { return status; }
			set { status = value; }
		}
		public ScheduledJobGroup Group {
			get { return group; }
			set { group = value; }
		}
	}
}
