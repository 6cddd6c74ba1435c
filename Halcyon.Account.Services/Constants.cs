/*
 * Shared defaults: connect and read timeouts, and the application's Guid identifier and display
 * name.
 */
using System;

namespace Halcyon.Account.Services
{
    public static class Constants
    {
        public const int DefaultTimeoutConnect = 20000;
        public const int DefaultTimeoutRead = 15000;
        /// <summary>
        /// Readonly rather than const, since C# cannot declare a Guid constant.
        /// </summary>
        public static readonly Guid ApplicationId = new Guid("A420916B-3473-4A3A-9A5F-518579249F17");
        public const string ApplicationName = "Halcyon Authority Swapper";
    }
}
