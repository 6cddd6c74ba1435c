using System;
using System.Data;
using System.Data.Common;
using Strings.Data;

namespace Halcyon.Data.Repository
{
    using Repository = Strings.Data.Repository;

    /// <summary>
    /// Provides methods and properties for creating and manipulating a stored procedure.
    /// </summary>
    /// <typeparam name="TAdapter">The type of the adapter.</typeparam>
    /// <typeparam name="TWrapper">The type of the wrapper.</typeparam>
    /// <typeparam name="TCommand">The type of the command.</typeparam>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    public class StoredProcCommand<TAdapter, TWrapper, TCommand, TParameter> : IDisposable
        where TAdapter : DbDataAdapter, new()
        where TWrapper : CommandWrapper<TCommand>, new()
        where TCommand : DbCommand, new()
        where TParameter : DbParameter, new()
    {
        private TAdapter adapter;
        private TCommand command;
        private DbConnection connection;
        private DbDataReader reader;
        private string storedProc;
        /// <summary>
        /// Set by whichever of DataAdapter or DataReader is used first. Only one of them can be
        /// used per command: the other property throws, so the reader is never executed twice.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProcCommand&lt;TAdapter, TWrapper, TCommand, TParameter&gt;"/> class.
        /// </summary>
        public StoredProcCommand()
            : this(string.Empty, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProcCommand&lt;TAdapter, TWrapper, TCommand, TParameter&gt;"/> class.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="connection">The connection.</param>
        public StoredProcCommand(string storedProc, DbConnection connection)
        {
            this.connection = connection;
            this.storedProc = storedProc;
            this.command = new TCommand();

            command.CommandText = this.storedProc;
            // The command gets twice the connection's timeout; for example, a connection timeout
            // of 30 gives a command timeout of 60. Without a connection the command keeps its
            // default timeout.
            if (connection != null)
                command.CommandTimeout = connection.ConnectionTimeout * 2;
            command.CommandType = CommandType.StoredProcedure;
            command.Connection = this.connection;

            adapter = null;
            reader = null;
        }

        /// <summary>
        /// Releases unmanaged resources before the instance is reclaimed by garbage collection.
        /// </summary>
        ~StoredProcCommand()
        {
            Dispose(false);
        }

        #region Properties
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public DbConnection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Gets the data adapter.
        /// </summary>
        /// <value>The data adapter.</value>
        public TAdapter DataAdapter
        {
            get
            {
                // An adapter would need the command while an open reader still holds it.
                if (reader != null)
                    throw new DataException(Repository.DataReaderAlreadyInUse);

                if (!initialized)
                    InitializeAdapter();

                return adapter;
            }
        }

        /// <summary>
        /// Gets the data reader.
        /// </summary>
        /// <value>The data reader.</value>
        public DbDataReader DataReader
        {
            get
            {
                if (adapter != null)
                    throw new DataException(Repository.DataAdapterAlreadyInUse);

                if (!initialized)
                    InitializeReader();

                return reader;
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public DbParameterCollection Parameters
        {
            get
            {
                return command.Parameters;
            }
        }
        #endregion

        #region Lazy Initialization
        /// <summary>
        /// Initializes the adapter.
        /// </summary>
        private void InitializeAdapter()
        {
            adapter = new TAdapter();
            adapter.SelectCommand = command;
            initialized = true;
        }

        /// <summary>
        /// Initializes the reader.
        /// </summary>
        private void InitializeReader()
        {
            // The connection is opened on demand, but this class never closes it. Closing stays
            // with whoever owns the connection.
            if (connection.State != ConnectionState.Open)
                connection.Open();

            // The reader stays open until this command is disposed.
            reader = command.ExecuteReader();
            initialized = true;
        }
        #endregion

        #region Parameters
        /// <summary>
        /// Adds a parameter to the parameter list.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddParameter(string name, object value)
        {
            var parameter = new TParameter()
            {
                ParameterName = name,
                Value = value ?? DBNull.Value
            };

            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds a parameter to the parameters list.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddParameter(DbParameter value)
        {
            command.Parameters.Add(value);
        }
        #endregion

        #region Command Executions
        /// <summary>
        /// Executes a stored procedure command that returns no results.
        /// </summary>
        /// <returns></returns>
        public int ExecuteNonQuery()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            // Execution goes through a fresh wrapper on every call, using this command and its
            // parameters.
            return new TWrapper().ExecuteNonQuery(command);
        }

        /// <summary>
        /// Executes a stored procedure command that returns a single row and column.
        /// </summary>
        /// <returns></returns>
        public object ExecuteScalar()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            return new TWrapper().ExecuteScalar(command);
        }

        /// <summary>
        /// Advances the DataReader to the next record.
        /// </summary>
        /// <returns></returns>
        public bool Read()
        {
            return DataReader.Read();
        }

        /// <summary>
        /// Updates the parameters after a DataReader is closed.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void UpdateParameters(DbParameterCollection parameters)
        {
            if (parameters != null)
            {
                foreach (DbParameter parameter in parameters)
                {
                    DbParameter parameterUpdate = command.Parameters[parameter.ParameterName];

                    // Only values flowing back from the database are copied: output, input/output
                    // or return-value parameters. Input values on the caller's side are left as
                    // they are.
                    if (parameterUpdate != null && parameterUpdate.Direction != ParameterDirection.Input)
                    {
                        parameter.Value = parameterUpdate.Value;
                    }
                }
            }
            else
                throw new ArgumentNullException("parameters", Repository.ParametersCannotBeNull);
        }
        #endregion

        #region IDisposable Members
        private bool disposed = false;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (reader != null)
                    {
                        // The reader is closed before the command that produced it is disposed.
                        reader.Dispose();
                        reader = null;
                    }

                    if (command != null)
                    {
                        // Clearing detaches the parameters, which may belong to a caller's list. A
                        // DbParameter can belong to only one parameter collection at a time, so
                        // they can then be added to another command.
                        command.Parameters.Clear();
                        command.Dispose();
                        command = null;
                    }
                }
            }

            disposed = true;
        }
        #endregion
    }
}
