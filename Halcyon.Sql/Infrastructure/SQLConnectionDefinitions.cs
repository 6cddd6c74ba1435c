/*
 * Keeps the list of connection definitions for binding, tracks which one is selected, and finds
 * SQL Server instances visible on the network. SQLConnectionDefinitions is a BindingList, so
 * adding or removing definitions already notifies bound views; its own PropertyChanged covers only
 * the selection. LoadSQLServers refills the Servers list with SqlServerInstance records, whose
 * ToString gives "server" or "server\instance". Save saves each definition in list order and stops
 * at the first failure, copying that definition's message into its own LastError.
 */
namespace Halcyon.Sql.Infrastructure
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System;
    using System.Data.Sql;
    using System.Data;

    public class SqlServerInstance
    {
        public string ServerName { get; set; }

        public string InstanceName { get; set; }

        public bool IsClustered { get; set; }

        public string Version { get; set; }

        #region Methods
        public override string ToString()
        {
            // An empty instance name gives just the server, e.g. "SRV"; "SQLEXPRESS" gives
            // "SRV\SQLEXPRESS".
            return string.Format("{0}{1}{2}", this.ServerName, this.InstanceName != string.Empty ? @"\" : string.Empty, this.InstanceName);
        }

        #endregion Methods
    }
    
    public class SQLConnectionDefinitions : BindingList<SQLConnectionDefinition>, INotifyPropertyChanged
    {
        #region Fields

        private SQLConnectionDefinition selectedSQLConnection;

        /// <summary>
        /// Created once and exposed by Servers as the same list, which LoadSQLServers clears and
        /// refills in place; the list itself raises no change events.
        /// </summary>
        private List<SqlServerInstance> servers;

        #endregion Fields

        #region Constructors

        public SQLConnectionDefinitions()
        {
            this.servers = new List<SqlServerInstance>();
        }

        #endregion Constructors

        #region Properties

        public string LastError { get; set; }

        public SQLConnectionDefinition SelectedSQLConnection
        {
            get
            {
                return this.selectedSQLConnection;
            }

            set
            {
                if (this.selectedSQLConnection != value)
                {
                    this.selectedSQLConnection = value;
                    this.OnPropertyChanged("SelectedSQLConnection");
                }
            }
        }

        public List<SqlServerInstance> Servers
        {
            get
            {
                return this.servers;
            }
        }

        #endregion Properties

        #region Methods

        public bool LoadSQLServers()
        {
            bool result = false;
            this.LastError = string.Empty;
            this.Servers.Clear();
            try
            {
                // Asks the network for visible SQL Server instances and blocks until the table
                // comes back.
                DataTable tableServer = SqlDataSourceEnumerator.Instance.GetDataSources();
                foreach (DataRow drow in tableServer.Rows)
                {
                    SqlServerInstance instance = new SqlServerInstance();
                    // Each column is checked before use, so a column the table lacks leaves that
                    // property at its default; a database null value becomes an empty string
                    // through ToString.
                    if (tableServer.Columns.Contains("ServerName"))
                    {
                        instance.ServerName = drow["ServerName"].ToString();
                    }

                    if (tableServer.Columns.Contains("InstanceName"))
                    {
                        instance.InstanceName = drow["InstanceName"].ToString();
                    }

                    if (tableServer.Columns.Contains("IsClustered"))
                    {
                        // Any value other than exactly "No" counts as clustered, so "Yes" and an
                        // empty value both give true.
                        instance.IsClustered = drow["IsClustered"].ToString() != "No";
                    }

                    if (tableServer.Columns.Contains("Version"))
                    {
                        instance.Version = drow["Version"].ToString();
                    }

                    this.Servers.Add(instance);
                }

                result = true;
            }
            catch (Exception ex)
            {
                this.LastError = ex.Message;
            }

            return result;
        }

        public bool Save()
        {
            this.LastError = string.Empty;
            try
            {
                // Each definition opens, updates and saves the configuration file on its own.
                foreach (var definition in this)
                {
                    if (!definition.Save())
                    {
                        this.LastError = definition.LastError;
                        // Definitions after the failing one are not saved.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the definitions' own Save, such as the list
                // being changed during the loop.
                this.LastError = ex.Message;
            }

            // An empty list saves nothing and returns true.
            return string.IsNullOrEmpty(this.LastError);
        }
    

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Methods

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged implementation
    }
}
