/*
 * Holds a dated, identified list of ScheduledJobGroup objects with a status; enumerating it walks
 * Groups in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Halcyon.Data.Entities;
namespace Halcyon.JobSupervisor.Services {
	public class ScheduledJobsList : EntityBase, IEnumerable {
		DateTime jobDate;
		string status;
		string id;
		List<ScheduledJobGroup> groups;
		public DateTime JobDate {
			get { return jobDate; }
			set { jobDate = value; }
		}
		public string Status {
			get { return status; }
			set { status = value; }
		}
		public string ID {
			get { return id; }
			set { id = value; }
		}
		public List<ScheduledJobGroup> Groups {
			get { return groups; }
			set { groups = value; }
		}
		/// <summary>
		/// Starts Groups empty so Clone and GetEnumerator work at once, though the public setter
		/// can still replace the list.
		/// </summary>
		public ScheduledJobsList() {
			Groups = new List<ScheduledJobGroup>();
		}
		public override object Clone() {
			ScheduledJobsList clone = new ScheduledJobsList();
			clone.JobDate = JobDate;
			clone.Status = Status;
			clone.ID = ID;
			// The clone gets its own list, but both lists hold the same group objects, so edits to
			// a group show in both.
			clone.Groups.AddRange(Groups);
			return clone;
		}
		public IEnumerator GetEnumerator() {
			return Groups.GetEnumerator();
		}
	}
}
