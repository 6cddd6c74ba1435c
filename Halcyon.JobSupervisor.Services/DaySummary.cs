/*
 * Holds one day's job tallies: a date, a schedule flag and five 16-bit counts for completed,
 * failed, waiting, pending and running jobs. All of them are plain get/set properties.
 */
using System;
using Halcyon.Data.Entities;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// A single day's summary
	/// </summary>
	public class DaySummary : EntityBase
	{
		private DateTime _date;
		private bool _schedule;

		/// <summary>
		/// Each count is a UInt16, so it ranges from 0 to 65535. In C#'s default unchecked context,
		/// adding 1 to 65535 wraps the count to 0.
		/// </summary>
		private UInt16 _completed;
		private UInt16 _failed;
		private UInt16 _waiting;
		private UInt16 _pending;
		private UInt16 _running;

		public DateTime date {
			get { return this._date; }
			set { this._date = value; }
		}

		public bool schedule {
			get { return this._schedule; }
			set { this._schedule = value; }
		}

		public UInt16 completed {
			get { return this._completed; }
			set { this._completed = value; }
		}

		public UInt16 failed {
			get { return this._failed; }
			set { this._failed = value; }
		}

		public UInt16 waiting {
			get { return this._waiting; }
			set { this._waiting = value; }
		}

		public UInt16 pending {
			get { return this._pending; }
			set { this._pending = value; }
		}

		public UInt16 running {
			get { return this._running; }
			set { this._running = value; }
		}

		public override void UpdateId(object value)
		{
			throw new NotImplementedException();
		}


		public override string ToString()
		{
			// The text form is only the date, in the current culture's format, so two summaries
			// for the same date print alike even when their counts differ.
			return date.ToString();
		}

		public override object Clone()
		{
			// All seven copied properties are value types, so changing the copy's counts leaves
			// this instance's counts untouched.
			return new DaySummary() { date = this.date, schedule = this.schedule, completed = this.completed, failed = this.failed,
							waiting = this.waiting, pending = this.pending, running = this.running} ;
		}
	}
}
