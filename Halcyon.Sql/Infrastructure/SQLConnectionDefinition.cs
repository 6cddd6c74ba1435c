/*
 * Holds the settings for one SQL Server connection, builds a connection string from them, and can
 * either list the server's databases or write the string into the application's configuration
 * file. An instance is filled in one of two ways: from an existing connection string parsed by
 * SqlConnectionStringBuilder, or from a name, server and database with integrated security and a
 * 120-second timeout. Property setters raise PropertyChanged only when the value really changes,
 * so bound views refresh without redundant events. The string indexer gives a validation message
 * per field, and Validate walks those fields in a fixed order. LoadDatabases and Save report
 * failure through their bool result and LastError instead of throwing.
 */
namespace Halcyon.Sql.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;

    using Halcyon.Data.Infrastructure;

    public class SQLConnectionDefinition : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Fields

        private int connectionTimeout;

        private string databaseName;

        private string name;

        private string password;

        private string serverName;

        private string userName;

        private bool winNTSecurity;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Databases starts as an empty list so LoadDatabases can clear it without a null check,
        /// and the credentials start empty rather than null. The timeout stays 0 here, which the
        /// indexer rejects (below 5) until it is set.
        /// </summary>
        public SQLConnectionDefinition()
        {
            this.Databases = new List<string>();
            this.userName = string.Empty;
            this.password = string.Empty;
        }

        /// <summary>
        /// A null argument leaves the defaults from the parameterless constructor; otherwise every
        /// field is taken from the parsed string, including the stored credentials.
        /// </summary>
        public SQLConnectionDefinition(ConnectionStringBase connectionString)
            : this()
        {
            if (connectionString != null)
            {
                SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(connectionString.ToString());
                this.name = connectionString.Name;
                this.serverName = cs.DataSource;
                this.databaseName = cs.InitialCatalog;
                this.userName = cs.UserID;
                this.password = cs.Password;
                this.winNTSecurity = cs.IntegratedSecurity;
                this.ConnectionTimeout = cs.ConnectTimeout;
            }
        }

        /// <summary>
        /// Integrated security is switched on, so user name and password are not required by the
        /// indexer; 120 seconds falls inside the accepted 5 to 600 range.
        /// </summary>
        public SQLConnectionDefinition(string name, string serverName, string databaseName)
            : this()
        {
            this.name = name;
            this.serverName = serverName;
            this.databaseName = databaseName;
            this.WinNTSecurity = true;
            this.connectionTimeout = 120;
        }

        #endregion Constructors

        #region Properties

        public int ConnectionTimeout
        {
            get
            {
                return this.connectionTimeout;
            }

            set
            {
                if (this.connectionTimeout != value)
                {
                    this.connectionTimeout = value;
                    this.OnPropertyChanged("ConnectionTimeout");
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read from the current fields with the database included; no
        /// PropertyChanged is raised for it when the fields it depends on change.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.GetConnectionString();
            }
        }

        public string DatabaseName
        {
            get
            {
                return this.databaseName;
            }

            set
            {
                if (this.databaseName != value)
                {
                    this.databaseName = value;
                    this.OnPropertyChanged("DatabaseName");
                }
            }
        }

        /// <summary>
        /// Filled by LoadDatabases with the names returned by the server; it stays empty until that
        /// call succeeds.
        /// </summary>
        public List<string> Databases { get; set; }

        /// <summary>
        /// Empty after a successful LoadDatabases or Save, otherwise the message text of the
        /// failure.
        /// </summary>
        public string LastError { get; set; }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                if (this.password != value)
                {
                    this.password = value;
                    this.OnPropertyChanged("Password");
                }
            }
        }

        public string ServerName
        {
            get
            {
                return this.serverName;
            }

            set
            {
                if (this.serverName != value)
                {
                    this.serverName = value;
                    this.OnPropertyChanged("ServerName");
                }
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }

            set
            {
                if (this.userName != value)
                {
                    this.userName = value;
                    this.OnPropertyChanged("UserName");
                }
            }
        }

        public bool WinNTSecurity
        {
            get
            {
                return this.winNTSecurity;
            }

            set
            {
                if (this.winNTSecurity != value)
                {
                    this.winNTSecurity = value;
                    this.OnPropertyChanged("WinNTSecurity");
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// With inclDatabaseName false no Initial Catalog is written, so the connection opens on
        /// the login's default database; LoadDatabases relies on this to list databases before one
        /// is chosen. User ID and Password are written whether or not integrated security is on.
        /// </summary>
        private string GetConnectionString(bool inclDatabaseName = true)
        {
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder();
            cs.DataSource = this.ServerName;
            if (inclDatabaseName)
            {
                cs.InitialCatalog = this.DatabaseName;
            }

            cs.UserID = this.UserName;
            cs.Password = this.Password;
            cs.IntegratedSecurity = this.WinNTSecurity;
            cs.ConnectTimeout = this.ConnectionTimeout;
            return cs.ConnectionString;
        }

        public bool LoadDatabases()
        {
            bool result = false;
            // Both are reset first, so after a failure the list is empty and LastError holds only
            // this call's messages.
            this.LastError = string.Empty;
            this.Databases.Clear();
            using (SqlConnection cn = new SqlConnection(this.GetConnectionString(false)))
            {
                try
                {
                    // sp_databases is the SQL Server system procedure that returns one row per
                    // database, with the database name in the first column.
                    using (SqlCommand cmd = new SqlCommand("sp_databases", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Opening happens inside the try, so a server that cannot be reached ends
                        // in the catch blocks; the using statements close the connection either
                        // way.
                        cmd.Connection.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.HasRows)
                            {
                                while (dr.Read())
                                {
                                    this.Databases.Add(dr.GetString(0));
                                }
                            }
                        }
                    }

                    // Reached even when the server returns no rows, so true with an empty list is
                    // a valid outcome.
                    result = true;
                }
                catch (SqlException sqlEx)
                {
                    // Every error in the SqlException is appended with its index, e.g. two errors
                    // give "\nMessage 0: ...\nMessage 1: ...", so the text starts with a line
                    // break.
                    for (int iLoop = 0; iLoop < sqlEx.Errors.Count; iLoop++)
                    {
                        this.LastError = this.LastError + "\nMessage " + iLoop + ": " + sqlEx.Errors[iLoop].Message;
                    }
                }
                catch (Exception ex)
                {
                    this.LastError = ex.Message;
                }
            }

            return result;
        }

        public bool Save()
        {
            this.LastError = string.Empty;
            try
            {
                // Opens the executable's own configuration file rather than a per-user one.
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Entries are matched by Name; if none exists a new one is added, so saving twice
                // under the same name overwrites instead of duplicating.
                ConnectionStringSettings settings = config.ConnectionStrings.ConnectionStrings[this.Name];
                if (settings == null)
                {
                    settings = new ConnectionStringSettings();
                    settings.Name = this.Name;
                    config.ConnectionStrings.ConnectionStrings.Add(settings);
                }

                settings.ConnectionString = this.GetConnectionString();

                ConnectionStringsSection csSection = config.GetSection("connectionStrings") as ConnectionStringsSection;
                if (csSection != null)
                {
                    // The connectionStrings section is encrypted with the Windows data protection
                    // provider before saving, and ForceSave makes the section be written even if
                    // nothing else marks it as changed.
                    csSection.SectionInformation.ProtectSection(@"DataProtectionConfigurationProvider");
                    csSection.SectionInformation.ForceSave = true;
                }

                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                this.LastError = ex.Message;
            }

            // Success is judged only by whether an exception message was recorded.
            return string.IsNullOrEmpty(this.LastError);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Fields are checked in the order ServerName, DatabaseName, UserName, Password, Name,
        /// ConnectionTimeout, and only the first message is thrown. Example: an empty server name
        /// and a timeout of 0 throws "The Server Name Must Be Entered".
        /// </summary>
        public void Validate()
        {
            string error = this["ServerName"];
            if (error == null)
            {
                error = this["DatabaseName"];
            }

            if (error == null)
            {
                error = this["UserName"];
            }

            if (error == null)
            {
                error = this["Password"];
            }

            if (error == null)
            {
                error = this["Name"];
            }

            if (error == null)
            {
                error = this["ConnectionTimeout"];
            }

            if (error != null)
            {
                throw new ValidationException(error);
            }
        }

        /// <summary>
        /// This is the IDataErrorInfo per-field check: null means valid, and so does any property
        /// name not listed. User name and password are required only when WinNTSecurity is false.
        /// For the timeout, 5 through 600 inclusive pass, while 4 and 601 are rejected.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (propertyName == "ServerName")
                {
                    if (string.IsNullOrEmpty(this.ServerName))
                    {
                        return "The Server Name Must Be Entered";
                    }
                }

                if (propertyName == "DatabaseName")
                {
                    if (string.IsNullOrEmpty(this.DatabaseName))
                    {
                        return "The Database Name Must Be Entered";
                    }
                }

                if (propertyName == "Name")
                {
                    if (string.IsNullOrEmpty(this.Name))
                    {
                        return "The Name Must Be Entered";
                    }
                }

                if (propertyName == "UserName")
                {
                    if (!this.WinNTSecurity && string.IsNullOrEmpty(this.UserName))
                    {
                        return "The User Name Must Be Entered";
                    }
                }

                if (propertyName == "Password")
                {
                    if (!this.WinNTSecurity && string.IsNullOrEmpty(this.Password))
                    {
                        return "The Password Must Be Entered";
                    }
                }

                if (propertyName == "ConnectionTimeout")
                {
                    if (this.ConnectionTimeout < 5)
                    {
                        return "The Connection Timeout Must Be 5 Seconds Or More";
                    }
                    if (this.ConnectionTimeout > 600)
                    {
                        return "The Connection Timeout Must Be Less Than 600 Seconds";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Always null, so no object-level error is reported; all checks go through the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        #endregion Methods

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged implementation
    }
}
