using System;
using Halcyon.Data.Entities;
using Halcyon.Misc;

namespace Halcyon.Security.Entities
{
    /// <summary>
    /// Member item
    /// 
    /// Holds the main membership info for a user
    /// 
    /// </summary>
    public class User : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        public User()
        {
            // set defaults
            Password = null;
            IsApproved = true;
            IsLockedOut = false;
            LastLoginDate = null;
            LastLockoutDate = null;
            FailedPasswordAttemptCount = 0;
            FailedPasswordAttemptWindowStart = null;
            FailedPasswordAnswerAttemptCount = 0;
            FailedPasswordAnswerAttemptWindowStart = null;
        }

        #region " properties "

        /// <summary>
        /// Application key
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// User key
        /// </summary>
        public ShortGuid UserId { get; set; }

        /// <summary>
        /// User name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// First name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last name
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Is the user approved?
        /// </summary>
        public bool IsApproved { get; set; }

        /// <summary>
        /// Is the user locked out?
        /// </summary>
        public bool IsLockedOut { get; set; }

        /// <summary>
        /// User creation date
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Date of last logon
        /// </summary>
        public DateTime? LastLoginDate { get; set; }

        /// <summary>
        /// Date of last lockout
        /// </summary>
        public DateTime? LastLockoutDate { get; set; }

        /// <summary>
        /// Current number of failed lockout attempts
        /// </summary>
        public int FailedPasswordAttemptCount { get; set; }

        /// <summary>
        /// Start of current faied password logon window
        /// </summary>
        public DateTime? FailedPasswordAttemptWindowStart { get; set; }

        /// <summary>
        /// Current number of failed lockout attempts
        /// </summary>
        public int FailedPasswordAnswerAttemptCount { get; set; }

        /// <summary>
        /// Start of current faied password logon window
        /// </summary>
        public DateTime? FailedPasswordAnswerAttemptWindowStart { get; set; }

        /// <summary>
        /// Email address
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Date second stage password needs to be changed
        /// </summary>
        public DateTime? PasswordExpiryDate { get; set; }

        /// <summary>
        /// Preferences stored as XML
        /// </summary>
        public string Preferences { get; set; }

        /// <summary>
        /// Gender
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Total row count
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// Row number
        /// </summary>
        public long RowNumber { get; set; }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName {
            get { 
                return string.IsNullOrEmpty(FirstName) ?
                    LastName : string.Format("{0} {1}", FirstName, LastName);
            }
        }

        /// <summary>
        /// Returns the UserId as a string
        /// </summary>
        public string UserIdString {
            get { return UserId.ToString(); }
            set { UserId = new ShortGuid(value); }
        }

        #endregion

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override void UpdateId(object value)
        {
            UserId = new ShortGuid(new Guid(value.ToString()));
        }

        /// <summary>
        /// Checks if objects are equal by type, username and email.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (GetType() != obj.GetType())
                return false;

            // Safe because of the GetType check
            User other = obj as User;

            // Check properties that this class declares
            if (ApplicationId != other.ApplicationId
                || UserName != other.UserName
                || Email != other.Email)
                return false;

            // All good
            return true;
        }

        /// <see cref="object.GetHashCode()"/>        
        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Email))
                return UserName.GetHashCode() + Email.GetHashCode();
            else
                return 0;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return UserName;
        }
    }
}
