/*
 * Groups the job entries for one schedule and serves as a comparer that orders groups by schedule
 * time, then by name.
 */
using System;
using System.Collections.Generic;
using Halcyon.Data.Entities;

namespace Halcyon.JobSupervisor.Services
{
	public class ScheduledJobGroup : JobSchedule, IComparer<ScheduledJobGroup>
	{
		private String _itemStatus;
		private String _scheduleType;
		private List<ScheduledJobEntry> _jobs;
		private bool _forecast;

		public String ItemStatus { get { return _itemStatus; } set { _itemStatus = value; } }
		public String ScheduleType { get { return _scheduleType; } set { _scheduleType = value; } }
		public List<ScheduledJobEntry> Jobs { get { return _jobs; } set { _jobs = value; } }
		public bool Forecast { get { return _forecast; } set { _forecast = value; } }

		public ScheduledJobGroup() : base()
		{
			// Jobs starts as an empty list, so callers can add entries without a null check.
			Jobs = new List<ScheduledJobEntry>();
		}

		public int Compare(ScheduledJobGroup x, ScheduledJobGroup y)
		{
			// For example, two groups at the same time named "B" and "A" sort with "A" first. The
			// name tie-break is culture-aware, and a null x or x.Name throws.
			int result = x.ScheduleTime.CompareTo(y.ScheduleTime);
			if (result == 0) result = x.Name.CompareTo(y.Name);
			return result;
		}
	}
}
