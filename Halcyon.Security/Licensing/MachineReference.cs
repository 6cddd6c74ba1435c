/*
 * Static helpers that read details of the local machine. These are the registered owner and
 * organisation from the HKLM Windows NT CurrentVersion key, and the processor level and revision
 * from environment variables. Each helper reports success as a bool and returns its values through
 * out parameters.
 */
using System;
using Microsoft.Win32;
using Halcyon.Misc;

namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// Processor helper class
    /// </summary>
    public static class MachineReference
    {
        #region " public methods "

        /// <summary>
        /// Generates this instance.
        /// </summary>
        /// <returns></returns>
        public static string Generate() {
            return null;
        }

        #endregion

        /// <summary>
        /// This path is relative to Registry.LocalMachine, and the two names below are value names
        /// inside that key.
        /// </summary>
        public const string CurrentVersion = @"Software\Microsoft\Windows NT\CurrentVersion";
        public const string RegisteredOwner = @"RegisteredOwner";
        public const string RegisteredOrganization = @"RegisteredOrganization";
                
        #region " private methods "

        /// <summary>
        /// Gets the user info.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="organization">The organization.</param>
        /// <returns></returns>
        private static bool GetUserInfo(out string owner, out string organization)
        {
            // Out parameters must be assigned before any return or throw, so both are set to null
            // first.
            owner = null;
            organization = null;

            try
            {
                // Registered owner
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(CurrentVersion);
                // OpenSubKey returns null when the key is absent, and that case reports failure
                // without reading anything.
                if (registryKey != null)
                {
                    // If a value is missing, GetValue returns the null default and ToString
                    // throws. The catch then returns false, but owner may already be set by that
                    // point.
                    owner = registryKey.GetValue(RegisteredOwner, null).ToString();
                    organization = registryKey.GetValue(RegisteredOrganization, null).ToString();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extra machine info
        /// </summary>
        private static bool GetProcessorInfo(
            out string processorLevel, 
            out string processorRevision)
        {
            try
            {
                // GetEnvironmentVariable returns null for an unset variable instead of throwing,
                // so this path returns true even when both outputs are null.
                processorLevel = Environment.GetEnvironmentVariable("PROCESSOR_LEVEL");
                processorRevision = Environment.GetEnvironmentVariable("PROCESSOR_REVISION");                
                return true;
            }
            catch
            {
                processorLevel = null;
                processorRevision = null;

                return false;
            }
        }

        #endregion
    }
}
