/*
 * Holds a session's ID, time zone name, default template and whether that template is mandatory,
 * and can produce an independent copy of itself.
 */
using System;

namespace Halcyon.JobSupervisor.Services.Providers.DTOs
{
	public class SessionInfo : ICloneable
	{
		private String defaultTemplate;
		private bool mandatoryTemplate;
		private int sessionId;
		private String timezoneName;

		public String DefaultTemplate { get { return defaultTemplate; } set { defaultTemplate = value; } }
		public bool MandatoryTemplate { get { return mandatoryTemplate; } set { mandatoryTemplate = value; } }
		public int SessionId { get { return sessionId; } set { sessionId = value; } }
		public string TimeZoneName { get { return timezoneName; } set { timezoneName = value; } }


		/// <summary>
		/// Copies all four values into a new instance; the strings are immutable, so sharing them
		/// is harmless. The result is typed as object per ICloneable, so callers must cast it back
		/// to SessionInfo.
		/// </summary>
		public object Clone()
		{
			SessionInfo clone = new SessionInfo();
			clone.DefaultTemplate = this.DefaultTemplate;
			clone.MandatoryTemplate = this.MandatoryTemplate;
			clone.SessionId = this.SessionId;
			clone.TimeZoneName = this.TimeZoneName;
			return clone;
		}
	}
}
