using System;
using Halcyon.Misc;
using Halcyon.Misc.Collections;

namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// A single entry of a license code
    /// </summary>
    public class LicenseEntry
    {
        #region " constructors "

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseEntry"/> class.
        /// </summary>
        public LicenseEntry() { }

        #endregion

        #region " properties "

        /// <summary>
        /// Number of users/connections covered under this license
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the encoded bytes.
        /// </summary>
        /// <value>The encoded bytes.</value>
        public byte[] EncodedBytes { get { return null; } set { SetEncodedBytes(value); } }

        /// <summary>
        /// Expiry date
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name {
            get {
                if (Word1 == 0xFF)
                    return Strings.Security.Licensing.Unlicensed;
                else
                    return string.Format(
                        Strings.Security.Licensing.LicenseName, 
                        GetWord(Word1), GetWord(Word2));
            }
        }

        /// <summary>
        /// OS Types covered by this license
        /// </summary>
        public OSType OSTypes { get; set; }

        /// <summary>
        /// Is this licence permanent?
        /// </summary>
        public bool Permanent { get; set; }

        /// <summary>
        /// Primary word
        /// </summary>
        public byte Word1 { get; set; }

        /// <summary>
        /// Secondary word
        /// </summary>
        public byte Word2 { get; set; }

        #endregion

        #region " public methods "

        /// <summary>
        /// Used to check the code is still valid
        /// </summary>
        /// <param name="expiryText">The expiry text.</param>
        /// <returns></returns>
        public bool HasExpired(out string expiryText)
        {
            DateTime today = DateTime.Now;

            if (Permanent) {
                expiryText = Strings.Security.Licensing.PermanentLicense;                
                return false;
            }

            if (today > ExpiryDate)
            {
                // Expired                
                expiryText = string.Format(Strings.Security.Licensing.ExpiredOn, ExpiryDate);
                return true;
            }

            if ((ExpiryDate - today).TotalDays.InRange(1, 7))
            {                
                // About to expire (7 days)
                if ((ExpiryDate - today).TotalDays == 1){
                    expiryText = string.Format(Strings.Security.Licensing.ExpiresInDay, (ExpiryDate - today).TotalDays, ExpiryDate);
                }
                else {
                    expiryText = string.Format(Strings.Security.Licensing.ExpiresInDays, (ExpiryDate - today).TotalDays, ExpiryDate);
                }
                return false;
            }
            
            if ((ExpiryDate - today).TotalDays == 0)
            {
                // Expires today                
                expiryText = string.Format(Strings.Security.Licensing.ExpiresToday, ExpiryDate);
                return false;
            }
            
            // OK, but will expire at some point
            expiryText = string.Format(Strings.Security.Licensing.ExpiresOn, ExpiryDate);
            return false;                        
        }

        #endregion

        #region " private methods "

        /// <summary>
        /// Gets the word.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string GetWord(byte value)
        {
            ReadOnlyCollection<string> words = LicenseHelper.LicenseWords();
            if (value < words.Count)            
                return words[value];
            else
                return string.Format("Word {0}", value);            
        }

        /// <summary>
        /// Sets the encoded bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void SetEncodedBytes(byte[] bytes)
        {
            if (bytes.Length < 6)
                return;

            Count = bytes[0];

            // 0xFF 0xFF means permanent
            if ((bytes[1] == 0xff) && (bytes[2] == 0xff))
            {
                ExpiryDate = new DateTime(9999, 12, 31);
                Permanent = true;
            }
            else
            {
                DateWord dateWord = new DateWord();
                dateWord.Low = bytes[1];
                dateWord.High = bytes[2];
                ExpiryDate = new DateTime(2000, 1, 1, 23, 59, 59, 0).AddDays(dateWord.Number);
            }

            Word1 = bytes[3];
            Word2 = bytes[4];
        }
        
        #endregion
    }
}
