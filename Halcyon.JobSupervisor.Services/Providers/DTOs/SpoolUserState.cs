/*
 * Writes a user's state as device ID, sessions and actions joined by "||", and parses that form
 * back. The current session is the one whose device matches DeviceId.
 */
using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.DTOs;

namespace Halcyon.JobSupervisor.Services.Providers.DTOs
{
	public class SpoolUserState : UserStateBase<DummyAction, ActionList<DummyAction>, SpoolSession>
	{
		private ShortGuid deviceId;

		public ShortGuid DeviceId { get { return deviceId; } set { deviceId = value; } }

		public override bool FromString(string value)
		{
			if (String.IsNullOrEmpty(value)) return false;
			// Splitting on the two-character "||" keeps single pipes inside the parts intact.
			String[] toks = value.Split(new string[] { "||" }, StringSplitOptions.None);
			if (toks.Length < 2) return false;
			try {
				DeviceId = new ShortGuid(toks[0]);
				SetSessions(toks[1]);
				// Actions are read only when there are exactly three parts. ToString always writes
				// three parts, so its own output restores actions.
				if (toks.Length == 3) { SetActions(toks[2]); }
			} catch { return false; }
			return true;
		}

		public override SpoolSession GetCurrentSession()
		{
			return base.Sessions.Find(s => s.DeviceId == this.DeviceId);
		}

		public override string ToString()
		{
			return String.Join("||", DeviceId.ToString(), GetSessions(), GetActions());
		}
	}
}
