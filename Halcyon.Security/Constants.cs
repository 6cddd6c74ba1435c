namespace Halcyon.Security
{
    /// <summary>
    /// Security constants
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Our Halcyon GUID
        /// </summary>
        public const string HAL_GUID = "{B372EB20-699F-4F45-9D24-BBA43FC0784A}";

        /// <summary>
        /// Standard encryption key - DO NOT CHANGE!
        /// </summary>
        public const string Key = "YOUR_ENCRYPTION_KEY_PLACEHOLDER";
    }
}
