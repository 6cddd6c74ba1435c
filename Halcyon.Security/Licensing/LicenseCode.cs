using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Halcyon.Misc;
using Halcyon.Misc.Collections;
using Halcyon.Security.Cryptography;

namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// Encapsulates LicenseCode obtained from DCS, provides an object based 
    /// wrapper around the underlying code.
    /// </summary>
    public class LicenseCode : List<LicenseEntry>
    {
        #region " constructors "

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseCode"/> class.
        /// </summary>
        public LicenseCode() : this((string)null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseCode"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        public LicenseCode(string code)
        {
            codeOK = false;
            if (!string.IsNullOrEmpty(code))
                LoadFromString(code);
        }

        #endregion

        #region " fields "

        private string code;
        private bool codeOK;
        private string validityText;
        private int flags;
        private string machineRef;
        private ProductType productType;

        #endregion

        #region " properties "

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public string Code {
            get { return code; }
            set {
                if (!string.IsNullOrEmpty(value))
                    LoadFromString(value);
                else {
                    code = null;
                    codeOK = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [code OK].
        /// </summary>
        /// <value><c>true</c> if [code OK]; otherwise, <c>false</c>.</value>
        public bool CodeOK { get { return codeOK; } }

        /// <summary>
        /// Is this a demo license
        /// </summary>
        public bool Demo
        {
            get
            {
                foreach (LicenseEntry entry in this)
                {
                    if (entry.Permanent)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The latest expiry date of all entries
        /// </summary>
        public DateTime ExpiryDate
        {
            get
            {
                if (Count == 0)
                    return DateTime.Now.AddDays(-1.0); // Always expired                

                DateTime result = DateTime.MinValue;
                foreach (LicenseEntry entry in this)
                {
                    result = entry.ExpiryDate > result ? entry.ExpiryDate : result;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the expiry text.
        /// </summary>
        /// <value>The expiry text.</value>
        public string ExpiryText { get { return GetExpiryText(); } }

        /// <summary>
        /// Feature flags
        /// </summary>
        public int Flags { get { return flags; } set { flags = value; } }

        /// <summary>
        /// Has the code expired?
        /// </summary>
        /// <value><c>true</c> if [has expired]; otherwise, <c>false</c>.</value>
        public bool HasExpired
        {
            get
            {
                if (Count == 0)
                    return true;
                else
                    return ExpiryDate.ToUniversalTime() < DateTime.UtcNow;
            }
        }
        
        /// <summary>
        /// Gets or sets the machine ref.
        /// </summary>
        /// <value>The machine ref.</value>
        public string MachineRef { get { return machineRef; } set { machineRef = value; } }

        /// <summary>
        /// Gets a value indicating whether this instance is permanent.
        /// </summary>
        public bool Permanent
        {
            get
            {
                foreach (LicenseEntry entry in this)
                {
                    if (!entry.Permanent)                    
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the type of the product.
        /// </summary>
        /// <value>The type of the product.</value>
        public ProductType ProductType { get { return productType; } set { productType = value; } }

        /// <summary>
        /// Gets the validity text.
        /// </summary>
        /// <value>The validity text.</value>
        public string ValidityText { get { return validityText; } }

        #endregion

        #region " private methods "

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="start">The start.</param>
        /// <returns></returns>
        private byte[] GetBytes(List<byte> source, ref int start)
        {
            int nBytes = source[start];
            byte[] chunk = new byte[nBytes];
            for (int i = 0, j = start + 1; j <= start + nBytes; )
            {
                chunk[i] = (byte)source[j];
                i++; j++;
            }
            start = start + (nBytes + 1);
            return chunk;
        }

        /// <summary>
        /// Gets the expiry text.
        /// </summary>
        /// <returns></returns>
        private string GetExpiryText()
        {
            string result;

            foreach (LicenseEntry item in this)
            {
                // Not interested in permanent licenses here
                if (!item.Permanent)
                {
                    item.HasExpired(out result);
                    if (!string.IsNullOrEmpty(result))
                        return result;
                }
            }

            // We are into permanent licences
            return Strings.Security.Licensing.Permanent;
        }

        /// <summary>
        /// Loads from string.
        /// </summary>
        /// <param name="code">The code.</param>
        private void LoadFromString(string code)
        {
            codeOK = false;
            this.code = code;
            validityText = null;

            List<byte> bytes = new List<byte>(Encryption.DecryptStringToBytes(code, "", true));
            
            int len = bytes.Count;
            byte[] hash = new byte[2];
            hash[0] = bytes[len - 2]; 
            hash[1] = bytes[len - 1];
            bytes.RemoveRange(len - 2, 2);
            len -= 2;

            byte[] hash2 = Encryption.ComputeHash(bytes.ToArray());
            bool match = true;
            for (int count = 0; count < 2; count++)
            {
                if (hash2[count] != hash[count])
                    match = false;
            }

            if (match)
            {
                // Product type
                ReadOnlyCollection<Pair<byte, short>> productTypes = LicenseHelper.ProductTypeKeys();
                Pair<byte, short> productType = productTypes.FirstOrDefault(delegate(Pair<byte,short> k) { return k.First == bytes[1]; });

                if (productType == null)
                    throw new SecurityException(Strings.Security.Licensing.UnknownProduct);

                this.ProductType = (ProductType)productType.Second;

                // Machine
                MachineWord machineRef = new MachineWord();
                machineRef.B1 = bytes[2];
                machineRef.B2 = bytes[3];
                machineRef.B3 = bytes[4];
                machineRef.B4 = bytes[5];

                if (machineRef.Number == 0xFFFFFFFF)
                    this.MachineRef = Strings.Security.Licensing.Demo;
                else
                    this.MachineRef = machineRef.Number.ToString("X");

                // Flags
                this.Flags = 0;
                int pos = 6;                
                byte[] flags = GetBytes(bytes, ref pos);
                for (int i = 0; i < flags.Length; i++)
                {
                    byte flag = flags[i];
                    this.Flags |= flag;                    
                }

                // Licenses
                while (pos < len)
                {
                    LicenseEntry item = new LicenseEntry();
                    item.EncodedBytes = GetBytes(bytes, ref pos);
                    this.Add(item);
                }

                string mref = MachineReference.Generate();
                if ((this.MachineRef == Strings.Security.Licensing.Demo) && Permanent)
                    validityText = Strings.Security.Licensing.IllegalDemoCode;
                else if (ExpiryDate.ToUniversalTime() < DateTime.UtcNow)
                    validityText = Strings.Security.Licensing.CodeHasExpired;
                else
                    codeOK = true;
            }
        }

        #endregion
        
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
 	         return code;
        }
    }
}
