/*
 * Carries a spool device session (connection string, template settings, device id, session id and
 * user) and flattens it to a seven-field comma string that FromString reads back in the same
 * order.
 */
using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services.DTOs
{
    public class SpoolSession : SessionBase
    {

        public string ConnectionString { get; set; }
        public string DefaultTemplate { get; set; }
        public ShortGuid DeviceId { get; set; }
        public bool MandatoryTemplate { get; set; }
        public int SessionId { get; set; }

        public override bool FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            string[] values = value.Split(',');
            // Fewer than seven pieces fail; positions are fixed, so any field containing a comma
            // shifts every later field.
            if (values.Length < 7)
                return false;
            try
            {
                ConnectionString = values[0];
                DefaultTemplate = values[1];
                DeviceId = new ShortGuid(values[2]);
                // Convert.ToBoolean accepts the "True"/"False" text that Convert.ToString writes;
                // a parse failure here or in the next lines returns false.
                MandatoryTemplate = Convert.ToBoolean(values[3]);
                SessionId = Convert.ToInt32(values[4]);
                UserId = new ShortGuid(values[5]);
                UserName = values[6];
            }
            catch
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return string.Join(",", new string[] {
                ConnectionString,
                DefaultTemplate,
                DeviceId.ToString(),
                Convert.ToString(MandatoryTemplate),
                SessionId.ToString(),
                UserId.ToString(),
                UserName});
        }

    }
}
