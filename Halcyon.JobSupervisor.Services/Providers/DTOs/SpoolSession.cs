/*
 * Holds a spool device's session and converts it to and from one comma-separated line. ToString
 * writes eight fields in a fixed order, and FromString reads them back in that same order, so the
 * two methods must change together.
 */
using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.DTOs;

namespace Halcyon.JobSupervisor.Services.Providers.DTOs
{
	public class SpoolSession : SessionBase
	{
		private String connectionString;
		private String defaultTemplate;
		private ShortGuid deviceId;
		private bool mandatoryTemplate;
		private int sessionId;
		private String deviceName;

		public String ConnectionString { get { return connectionString; } set { connectionString = value; } }
		public String DefaultTemplate { get { return defaultTemplate; } set { defaultTemplate = value; } }
		public ShortGuid DeviceId { get { return deviceId; } set { deviceId = value; } }
		public bool MandatoryTemplate { get { return mandatoryTemplate; } set { mandatoryTemplate = value; } }
		public int SessionId { get { return sessionId; } set { sessionId = value; } }
		public String DeviceName { get { return deviceName; } set { deviceName = value; } }

		public override bool FromString(string value)
		{
			// A null or empty line is rejected before splitting. A line with fewer than seven
			// tokens is rejected too.
			if (String.IsNullOrEmpty(value)) return false;
			String[] toks = value.Split(',');
			if (toks.Length < 7) return false;
			// Any conversion failure returns false, such as GUID text ShortGuid rejects, a
			// non-boolean or a non-integer. Properties assigned before the failing token keep
			// their new values.
			try {
				ConnectionString = toks[0]; DefaultTemplate = toks[1]; DeviceId = new ShortGuid(toks[2]); MandatoryTemplate = Convert.ToBoolean(toks[3]); SessionId = Convert.ToInt32(toks[4]); UserId = new ShortGuid(toks[5]); UserName = toks[6];
				// DeviceName is optional. A seven-token line parses and leaves DeviceName as it
				// was.
				if (toks.Length >= 8) DeviceName = toks[7];
			} catch { return false; }
			return true;
		}

		public override string ToString()
		{
			// Values must not contain commas, since FromString splits on every comma. A null
			// DeviceName is written as an empty eighth token, which reads back as "".
			return String.Join(",", ConnectionString, DefaultTemplate, DeviceId.ToString(), Convert.ToString(MandatoryTemplate), SessionId.ToString(), UserId.ToString(), UserName, DeviceName);
		}
	}
}
