/*
 * Device describes a remote socket endpoint as a stored entity: name, host and port, timeouts,
 * time zone and pool settings, with data-annotation rules for validation. The constructor fills in
 * defaults, and callers then change fields through the plain properties. ConnectionString turns
 * the current settings into a socket connection string. Equality and hashing rest only on Name,
 * Address and Port, so two devices with different ids or timeouts compare equal.
 */
#region Using

using System;
using System.ComponentModel;
using Halcyon.Data.Entities;
using Halcyon.Misc;
using System.ComponentModel.DataAnnotations;
using Halcyon.Sockets;

#endregion

namespace Halcyon.Account.Services
{
    public class Device : EntityBase
    {
        #region Fields

        private ShortGuid m_DeviceId;
        private string m_Name;
        private string m_Address;
        private int m_Port;
        private string m_Description;
        private int m_TimeoutConnect;
        private int m_TimeoutRead;
        private string m_TimeZoneId;
        private bool m_UsePool;
        private int m_MaxPoolSize;
        private int m_MinPoolSize;

        #endregion

        #region Constructor

        /// <summary>
        /// Timeouts come from Constants, and the time zone is the host machine's current standard
        /// name. Pooling starts on with a maximum of 10 and a minimum of 2, both inside the ranges
        /// declared on MaxPoolSize and MinPoolSize. DeviceId keeps its default until UpdateId sets
        /// it.
        /// </summary>
        public Device(string Name, string Address, int Port)
        {
            this.Name = Name;
            this.Address = Address;
            this.Port = Port;
            this.TimeoutConnect = Constants.DefaultTimeoutConnect;
            this.TimeoutRead = Constants.DefaultTimeoutRead;
            this.TimeZoneId = TimeZone.CurrentTimeZone.StandardName;
            this.UsePool = true;
            this.MaxPoolSize = 10;
            this.MinPoolSize = 2;
        }

        /// <summary>
        /// Chains to the main constructor with an empty name and address and port 15000, which is
        /// inside Port's 1025-65535 range. The empty strings fail the Required rules until they are
        /// replaced.
        /// </summary>
        public Device()
            : this(string.Empty, string.Empty, 15000)
        {
        }

        #endregion

        #region Properties

        public ShortGuid DeviceId
        {
            get { return this.m_DeviceId; }

            set { this.m_DeviceId = value; }
        }

        [Required(ErrorMessage = "Device Name Is Required")]
        [StringLength(50, ErrorMessage = "Device Name Cannot Be Longer Than 50 Characters")]
        public string Name
        {
            get { return this.m_Name; }

            set { this.m_Name = value; }
        }

        [Required(ErrorMessage = "Host Name Or Address Is Required")]
        [StringLength(50, ErrorMessage = "Host Name Or Address Cannot Be Longer Than 50 Characters")]
        public string Address
        {
            get { return this.m_Address; }

            set { this.m_Address = value; }
        }

        [Required(ErrorMessage = "Port Is Required")]
        [Range(1025, 65535, ErrorMessage = "Port Must Be In The Range 1025 - 65535")]
        public int Port
        {
            get { return this.m_Port; }

            set { this.m_Port = value; }
        }

        [Required(ErrorMessage = "Description Is Required")]
        [StringLength(50, ErrorMessage = "Description Cannot Be Longer Than 50 Characters")]
        public string Description
        {
            get { return this.m_Description; }

            set { this.m_Description = value; }
        }

        /// <summary>
        /// Holds milliseconds; ConnectionString passes this value as the builder's SendTimeout.
        /// </summary>
        [DisplayName("Connect Timeout (ms)")]
        [Range(5000, 300000, ErrorMessage = "Connect Timeout Must Be In The Range 5000 - 300000")]
        public int TimeoutConnect
        {
            get { return this.m_TimeoutConnect; }

            set { this.m_TimeoutConnect = value; }
        }

        /// <summary>
        /// Holds milliseconds; ConnectionString passes this value as the builder's ReceiveTimeout.
        /// </summary>
        [Range(5000, 300000, ErrorMessage = "Read Timeout Must Be In The Range 5000 - 300000")]
        [DisplayName("Read Timeout (ms)")]
        public int TimeoutRead
        {
            get { return this.m_TimeoutRead; }

            set { this.m_TimeoutRead = value; }
        }

        [Required(ErrorMessage = "Time Zone Is Required")]
        [DisplayName("Time Zone")]
        public string TimeZoneId
        {
            get { return this.m_TimeZoneId; }

            set { this.m_TimeZoneId = value; }
        }

        [DisplayName("Use Connection Pooling")]
        public bool UsePool
        {
            get { return this.m_UsePool; }

            set { this.m_UsePool = value; }
        }

        [Range(1, 100)]
        [DisplayName("Maximum Pool Size")]
        public int MaxPoolSize
        {
            get { return this.m_MaxPoolSize; }

            set { this.m_MaxPoolSize = value; }
        }

        [Range(1, 50)]
        [DisplayName("Minimum Pool Size")]
        public int MinPoolSize
        {
            get { return this.m_MinPoolSize; }

            set { this.m_MinPoolSize = value; }
        }

        #endregion

        #region Read-Only Properties

        /// <summary>
        /// Joins host and port with a colon, so Address "host" and Port 15000 give "host:15000".
        /// </summary>
        public string AddressPort
        {
            get
            {
                return string.Format("{0}:{1}", this.Address, this.Port);
            }
        }

        /// <summary>
        /// A new builder is filled on each read, so property changes show up the next time the
        /// string is read.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                SocketConnectionStringBuilder csb = new SocketConnectionStringBuilder
                {
                    Target = this.Address,
                    Port = this.Port,
                    ReceiveTimeout = this.TimeoutRead,
                    SendTimeout = this.TimeoutConnect,
                    UsePool = this.UsePool,
                    MaxPoolSize = this.MaxPoolSize,
                    MinPoolSize = this.MinPoolSize
                };

                return csb.ToString();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Comparing GetType means an instance of a subclass never equals a plain Device, even when
        /// its fields match. The string comparisons are ordinal, so names that differ only in case
        /// are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (this.GetType() != obj.GetType()) return false;

            Device device = (Device)obj;

            if (this.Name != device.Name) return false;

            if (this.Address != device.Address) return false;

            if (this.Port != device.Port) return false;

            return true;
        }

        /// <summary>
        /// XORs the three hashes, with a null string hashed as the empty string. Devices that are
        /// equal under Equals have the same Name, Address and Port, so they always get the same
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.Name != null ? this.Name.GetHashCode() : string.Empty.GetHashCode()) ^
                                (this.Address != null ? this.Address.GetHashCode() : string.Empty.GetHashCode()) ^
                                this.Port.GetHashCode();
        }

        /// <summary>
        /// The string form of value must parse as a Guid. Otherwise the Guid constructor throws
        /// FormatException, and a null value throws when ToString is called on it.
        /// </summary>
        public override void UpdateId(object value)
        {
            this.DeviceId = new ShortGuid(new Guid(value.ToString()));
        }

        /// <summary>
        /// Gives name, address and port, for example "Main/host:15000".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}/{1}:{2}", this.Name, this.Address, this.Port);
        }

        /// <summary>
        /// Makes a shallow copy: the clone shares the same string instances, and later changes to
        /// either object's properties do not affect the other.
        /// </summary>
        public override object Clone()
        {
            return base.MemberwiseClone();
        }

        #endregion
    }
}
