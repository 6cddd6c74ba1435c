/*
 * Turns an admin session's user id and user name into a comma-joined string and back; FromString
 * reports bad input by returning false rather than throwing.
 */
using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.DTOs;

namespace Halcyon.Account.Services.DTOs
{
    public class AdminSession : SessionBase
    {

        public override bool FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            string[] values = value.Split(',');
            // Only the first two pieces are read, so a user name holding a comma comes back cut at
            // that comma.
            if (values.Length < 2)
                return false;
            try
            {
                UserId = new ShortGuid(values[0]);
                UserName = values[1];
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
                UserId.ToString(),
                UserName});
        }

    }
}
