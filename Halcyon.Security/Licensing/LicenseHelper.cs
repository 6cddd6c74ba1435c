/*
 * Supplies the two lookup tables used to decode license codes. LicenseCode matches the product
 * byte of a decoded code against ProductTypeKeys, and LicenseEntry turns its word bytes into text
 * through LicenseWords. Both methods build a new collection on every call, so callers get a fresh
 * copy each time and no state is shared.
 */
using System;
using Halcyon.Misc;
using Halcyon.Misc.Collections;

namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// License helper class
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// Licenses the words.
        /// </summary>
        /// <returns></returns>
        public static ReadOnlyCollection<string> LicenseWords()
        {
            // The position of each word in this list is its code value. The leading single space
            // is index 0, "Windows®" is 1, "1" is 7 and "VIOS" is 44. New words must be appended
            // at the end, because inserting one would shift every later index and rename entries
            // in codes that already exist.
            string defn = " ,Windows®,Linux®,AIX®,All,Other,Custom," +
                    "1,2,3,4,5,6,7,8,9,10,One,Two,Three,Four,Five,Six,Seven,Eight,Nine,Ten,Demo," +
                    "Lite,Light,Full,Professional,Basic,Web,System,Network,Desktop,Server,Workstation,Till,PointOfSale,Cashier," +                    
                    "NetworkServerSuite,NSS,VIOS"; // AIX VIOS license model

            // Split keeps empty and space-only items and does no trimming, so indices match the
            // list exactly. LicenseEntry.GetWord shows any byte past the last index as "Word n".
            return new ReadOnlyCollection<string>(defn.Split(','));
        }

        /// <summary>
        /// Licenses keys.
        /// </summary>
        /// <returns></returns>
        public static ReadOnlyCollection<Pair<byte, short>> ProductTypeKeys()
        {
            // LicenseCode takes the first pair whose letter equals byte 1 of the decoded code, so
            // a repeated letter would hide every later pair. For example, a byte of 'L' yields
            // ProductType.Linux. Some pairs give bare numbers that are cast to ProductType, and a
            // letter not in this list makes LicenseCode throw a SecurityException.
            ReadOnlyCollection<Pair<byte, short>> result = new ReadOnlyCollection<Pair<byte, short>>(
                new Pair<byte, short>((byte)'P', 11), // All products
                new Pair<byte, short>((byte)'A', (short)ProductType.AIX), // AIX (VIO)
                new Pair<byte, short>((byte)'L', (short)ProductType.Linux), // Linux
                new Pair<byte, short>((byte)'C', 0), // DCSLite
                new Pair<byte, short>((byte)'S', 1), // DCS
                new Pair<byte, short>((byte)'O', 2), // DCS Scanner
                new Pair<byte, short>((byte)'I', 3), // DCS Insight
                new Pair<byte, short>((byte)'E', 4), // Both
                new Pair<byte, short>((byte)'N', 5), // Network
                new Pair<byte, short>((byte)'Z', 6), // POS Insight
                new Pair<byte, short>((byte)'Y', (short)ProductType.PacketPort), // Networker Pro
                new Pair<byte, short>((byte)'T', (short)ProductType.TaskManager),
                new Pair<byte, short>((byte)'G', (short)ProductType.Webstation), // Webstation Standard
                new Pair<byte, short>((byte)'R', (short)ProductType.WebstationReader), // Webstation Reader
                new Pair<byte, short>((byte)'F', (short)ProductType.WebstationFull), // Webstation Full
                new Pair<byte, short>((byte)'K', (short)ProductType.WebstationLite), // Webstation Lite
                new Pair<byte, short>((byte)'U', (short)ProductType.WebstationBasic), // Webstation Basic
                new Pair<byte, short>((byte)'W', (short)ProductType.WebstationWeb), // Webstation Web
                new Pair<byte, short>((byte)'V', (short)ProductType.VisionDCS), // Vision DCS
                new Pair<byte, short>((byte)'X', (short)ProductType.VisionPOS), // Vision POS                
                new Pair<byte, short>((byte)'B', (short)ProductType.DataBridge));

            return result;
        }

        /// <summary>
        /// Pi2048
        /// </summary>
        public static byte[] Pi2048 = new byte[] { };

    }
}
