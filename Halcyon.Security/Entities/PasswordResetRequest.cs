/*
 * A password reset request for one user, keyed by RequestId and stamped with its creation time.
 * Clone is a shallow member copy, UpdateId parses a new key through its text into RequestId, and
 * ToString gives the request id's 22-character form.
 */
using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// A request to reset a user's password
    /// </summary>
    public class PasswordResetRequest : EntityBase
    {
        #region " properties "

        public ShortGuid RequestId { get; set; }

        public ShortGuid UserId { get; set; }

        public Guid ApplicationId { get; set; }

        public DateTime CreateDate { get; set; }

        #endregion

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override void UpdateId(object value)
        {
            RequestId = new ShortGuid(new Guid(value.ToString()));
        }

        public override string ToString()
        {
            return RequestId.ToString();
        }
    }
}
