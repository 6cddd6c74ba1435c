/*
 * Describes one scheduled run of a job group: its time, invoking system and group, status, and
 * optional repeat window and interval, all stored without checks.
 */
using System;

namespace Halcyon.JobSupervisor.Services {
	public class JobSchedule : JobGroup {
		DateTime scheduleTime;
		string invokerSystem;
		string invokerGroup;
		string status;
		bool repeat;
		DateTime repeatUntil;
		TimeSpan repeatInterval;
		public DateTime ScheduleTime {
			get { return scheduleTime; }
			set { scheduleTime = value; }
		}
		public string InvokerSystem {
			get { return invokerSystem; }
			set { invokerSystem = value; }
		}
		public string InvokerGroup {
			get { return invokerGroup; }
			set { invokerGroup = value; }
		}
		public string Status {
			get { return status; }
			set { status = value; }
		}
		public bool Repeat {
			get { return repeat; }
			set { repeat = value; }
		}
		public DateTime RepeatUntil {
			get { return repeatUntil; }
			set { repeatUntil = value; }
		}
		public TimeSpan RepeatInterval {
			get { return repeatInterval; }
			set { repeatInterval = value; }
		}
		/// <summary>
		/// Computed on each read from the inherited Name and ScheduleTime to the second (14
		/// digits), so two runs of one group in the same second share an ID; a null Name gives an
		/// ID starting with "-".
		/// </summary>
		public string ID {
			get {
				return String.Format("{0}-{1:yyyyMMddHHmmss}", Name, ScheduleTime);
			}
		}
	}
}
