/*
 * Holds a spool user's sessions, actions and the device currently in use, serialized as device id,
 * sessions and actions joined by "||"; GetCurrentSession picks the session belonging to that
 * device.
 */
using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.DTOs;


namespace Halcyon.Account.Services.DTOs
{
    public class SpoolUserState : UserStateBase<TaskAction, ActionList<TaskAction>, SpoolSession>
    {

        #region Properties

        public ShortGuid DeviceId { get; set; }
        #endregion

        #region Serialization Methods

        public override bool FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            // Splitting on "||" keeps the comma-separated session fields intact inside each piece.
            string[] values = value.Split(new string[] { "||" }, StringSplitOptions.None);
            if (values.Length < 2)
                return false;
            try
            {
                DeviceId = new ShortGuid(values[0]);
                SetSessions(values[1]);
                // Actions are read only with exactly three pieces; ToString always writes three,
                // and with two pieces the actions are left unchanged.
                if (values.Length == 3)
                {
                    SetActions(values[2]);
                }
            }
            catch 
            {
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Returns the first stored session whose DeviceId matches the state's DeviceId.
        /// </summary>
        public override SpoolSession GetCurrentSession()
        {
            return Sessions.Find(s => s.DeviceId == DeviceId);
        }

        public override string ToString()
        {
            return string.Join("||", new string[] {
                DeviceId.ToString(),
                GetSessions(),
                GetActions()
            });
        }

        #endregion
    }
}
