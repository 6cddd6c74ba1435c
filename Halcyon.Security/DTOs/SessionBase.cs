using Halcyon.Misc;

namespace Halcyon.Security.DTOs
{
    /// <summary>
    /// One signed-on session of a user; written into the forms ticket by ToString and read back by
    /// FromString.
    /// </summary>
    public abstract class SessionBase
    {
        public ShortGuid UserId { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public Gender Gender { get; set; }

        /// <summary>
        /// Reads what ToString wrote; false when the text is damaged.
        /// </summary>
        public abstract bool FromString(string value);

        public abstract override string ToString();
    }
}
