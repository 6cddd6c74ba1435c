using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Strings.Data;
using Halcyon.Data.Entities;
using Halcyon.Data.Infrastructure;
using Halcyon.Data.Interfaces;

namespace Halcyon.Data.Repository
{
    using Repository = Strings.Data.Repository;

    /// <summary>
    /// Base class for "common" type data repository (stored procedure controller)
    /// </summary>
    /// <typeparam name="TAdapter">The type of the adapter.</typeparam>
    /// <typeparam name="TWrapper">The type of the wrapper.</typeparam>
    /// <typeparam name="TCommand">The type of the command.</typeparam>
    /// <typeparam name="TConnection">The type of the connection.</typeparam>
    /// <typeparam name="TEntity">The type of the entity.</typeparam>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    /// <typeparam name="TString">The type of the string.</typeparam>
    public abstract class RepositoryBase<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter, TString>
        : IDataRepository<TEntity>, IDisposable
        where TAdapter : DbDataAdapter, new()
        where TWrapper : CommandWrapper<TCommand>, new()
        where TCommand : DbCommand, new()
        where TConnection : DbConnection, new()
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
        where TString : ConnectionStringBase, new()
    {
        #region Variables
        /// <summary>
        /// Created on first use of Connection, not in the constructor, and set to null again by
        /// Dispose. A later Connection access therefore builds a new manager from the
        /// configuration.
        /// </summary>
        private ConnectionManagerBase<TConnection, TString> connectionManager;
        private TString connectionString;
        /// <summary>
        /// Passed unchanged to the connection manager's constructor. The parameterless constructor
        /// uses -1, and this class does not interpret the value itself.
        /// </summary>
        private int connectionTimeout;
        private IDataMapper<TEntity, TParameter> mapper;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Gets the mapper.
        /// </summary>
        /// <returns/>
        protected abstract IDataMapper<TEntity, TParameter> GetMapper();

        /// <summary>
        /// Gets the delete stored procedure.
        /// </summary>
        /// <returns/>
        protected abstract string GetDelete();

        /// <summary>
        /// Gets the insert stored procedure.
        /// </summary>
        /// <returns/>
        protected abstract string GetInsert();

        /// <summary>
        /// Gets the select stored procedure.
        /// </summary>
        /// <returns/>
        protected abstract string GetSelect();

        /// <summary>
        /// Gets the select all stored procedure.
        /// </summary>
        /// <returns/>
        protected abstract string GetSelectAll();

        /// <summary>
        /// Gets the update stored procedure.
        /// </summary>
        /// <returns/>
        protected abstract string GetUpdate();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryBase&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TString&gt;"/> class.
        /// </summary>
        public RepositoryBase()
            : this(new TString(), -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryBase&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TString&gt;"/> class.
        /// </summary>
        /// <param name="connectionTimeout">Connection timeout.</param>
        public RepositoryBase(int connectionTimeout)
            : this(new TString(), connectionTimeout)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryBase&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TString&gt;"/> class.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        public RepositoryBase(TString connectionString, int connectionTimeout)
        {
            // Neither value is checked here. They are first used when the connection manager is
            // created.
            this.connectionString = connectionString;
            this.connectionTimeout = connectionTimeout;
        }

        /// <summary>
        /// Releases unmanaged resources before the instance is reclaimed by garbage collection.
        /// </summary>
        ~RepositoryBase()
        {
            // Dispose(false) releases nothing in this class, because the manager is only disposed
            // on the disposing path. It only marks the instance as disposed.
            Dispose(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        protected internal TConnection Connection
        {
            get
            {
                // The configuration is read only when a connection is first needed, and once per
                // repository instance after that.
                if (ConnectionManager == null)
                {
                    InitializeConnectionManager();
                }

                return ConnectionManager.Connection;
            }
        }

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        /// <value>The connection manager.</value>
        private ConnectionManagerBase<TConnection, TString> ConnectionManager
        {
            get
            {
                return connectionManager;
            }
            set
            {
                connectionManager = value;
            }
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <value>The connection string.</value>
        public TString ConnectionString
        {
            get { return connectionString; }
        }

        /// <summary>
        /// Gets the mapper.
        /// </summary>
        /// <value>The mapper.</value>
        public IDataMapper<TEntity, TParameter> Mapper
        {
            get
            {
                // GetMapper is called once and its result is cached for the lifetime of the
                // repository. A null result is not cached, so GetMapper is called again on the
                // next access.
                if (mapper == null)
                {
                    mapper = GetMapper();
                }

                return mapper;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the connection manager.
        /// </summary>
        private void InitializeConnectionManager()
        {
            // The section is used only when its handler yields a Hashtable. Any other section type
            // gives null here and falls back to the scoped manager.
            var section = ConfigurationManager.GetSection("Halcyon.Data.Infrastructure") as Hashtable;
            // A missing section, or one without both keys, is not an error. The repository then
            // uses ScopedConnectionManager with its own connection string and timeout.
            if (section == null || !section.ContainsKey("assembly") || !section.ContainsKey("managerType"))
            {
                ConnectionManager = new ScopedConnectionManager<TConnection, TString>(this.connectionString, this.connectionTimeout);
                return;
            }

            var assemblyName = section["assembly"] as string;
            var typeName = section["managerType"] as string;
            // A value that is not a string becomes null through "as" and takes the same fallback
            // as an empty one.
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(typeName))
            {
                ConnectionManager = new ScopedConnectionManager<TConnection, TString>(this.connectionString, this.connectionTimeout);
                return;
            }

            try
            {
                // Generic type definitions are named with their arity suffix. A configured
                // "My.Manager" is therefore looked up as "My.Manager`2" and then closed over
                // TConnection and TString.
                var assembly = Assembly.Load(assemblyName);
                var type = assembly.GetType(typeName + "`2");
                type = type.MakeGenericType(typeof(TConnection), typeof(TString));
                // The configured type must derive from ConnectionManagerBase<TConnection, TString>
                // and have a constructor taking (TString, int) in that order. Otherwise the
                // activation or the cast throws.
                ConnectionManager = (ConnectionManagerBase<TConnection, TString>)Activator.CreateInstance(type, connectionString, connectionTimeout);
            }
            catch (Exception ex)
            {
                // Every failure here ends up as a ConfigurationErrorsException with the original
                // exception as inner. That includes an unknown assembly, a type that is not found
                // (null from GetType), a bad constructor or a failed cast.
                throw new ConfigurationErrorsException(Repository.InvalidConnectionManagerSetting, ex);
            }
        }
        #endregion

        #region Public Methods
        #region IDataRepository<TEntity> Members
        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual int Delete(TEntity entity)
        {
            // Only the key fields are sent to the delete procedure.
            return DeleteEntity(GetDelete(), Mapper.MapFields(entity, FieldMappings.Key));
        }

        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="parameters">Additional parameters.</param>
        /// <returns></returns>
        public virtual int Delete(TEntity entity, List<DbParameter> parameters)
        {
            // The caller's list is modified: the key parameters are appended after the caller's
            // own. Reusing the same list in a second call appends the keys again.
            if (parameters == null)
                throw new ArgumentNullException("parameters", Repository.ParametersCannotBeNull);

            parameters.AddRange(Mapper.MapFields(entity, FieldMappings.Key).ToArray());
            return DeleteEntity(GetDelete(), parameters);
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual TEntity Insert(TEntity entity)
        {
            return Insert(entity, FieldMappings.Fields);
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <returns></returns>
        public virtual TEntity Insert(TEntity entity, FieldMappings fieldMappings)
        {
            return Insert(entity, GetInsert(), fieldMappings, null);
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <returns></returns>
        public virtual TEntity Insert(TEntity entity, string storedProc, FieldMappings fieldMappings)
        {
            return Insert(entity, storedProc, fieldMappings, null);
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public virtual TEntity Insert(TEntity entity, string storedProc, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            object result;

            try
            {
                // A null entity reaches no database and returns null rather than throwing, unlike
                // Update.
                if (entity == null)
                    return default(TEntity);

                using (var cmd = new StoredProcCommand<TAdapter, TWrapper, TCommand, TParameter>(storedProc, Connection))
                {
                    // Caller-supplied parameters go into the command before the mapped entity
                    // fields.
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters.ToArray());

                    cmd.Parameters.AddRange(Mapper.MapFields(entity, fieldMappings).ToArray());
                    // A non-null scalar, for example a generated key, is handed to UpdateId. A
                    // null result leaves the entity's id untouched. DBNull.Value is not null and
                    // still reaches UpdateId.
                    result = cmd.ExecuteScalar();
                }

                if (result != null)
                {
                    entity.UpdateId(result);
                }
            }
            catch (DuplicateRecordException)
            {
                throw new DuplicateRecordException(string.Format(Repository.CannotInsertEntity, typeof(TEntity).Name, entity.ToString()));
            }
            catch (Exception ex)
            {
                throw new DataException(string.Format(Repository.ErrorInsertingEntity, typeof(TEntity).Name, entity.ToString()), ex);
            }

            return entity;
        }

        /// <summary>
        /// Inserts all entities from a List&lt;TEntity&gt;.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns/>
        public virtual void InsertMany(List<TEntity> entities)
        {
            InsertMany(entities, FieldMappings.Fields);
        }

        /// <summary>
        /// Each entity is inserted by its own call, and this method opens no transaction. The first
        /// failure stops the loop, and entities inserted before it stay inserted. Null entries are
        /// skipped by Insert.
        /// </summary>
        public virtual void InsertMany(List<TEntity> entities, FieldMappings fieldMappings)
        {
            if (entities == null)
                throw new ArgumentNullException("entities", Repository.InvalidEntityList);

            entities.ForEach((entity) => Insert(entity, fieldMappings));
        }

        /// <summary>
        /// Selects the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        /// <remarks>
        /// Only key fields are used for searching.
        /// </remarks>
        public virtual TEntity Select(TEntity entity)
        {
            // Only key fields are sent as parameters. The row is mapped back with both key and
            // non-key fields through the two-argument SelectEntity.
            return SelectEntity(GetSelect(), Mapper.MapFields(entity, FieldMappings.Key));
        }

        /// <summary>
        /// Selects all entities.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> SelectAll()
        {
            return SelectEntities(GetSelectAll());
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual int Update(TEntity entity)
        {
            return Update(entity, GetUpdate(), null);
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="storedProc">The stored proc.</param>
        /// <returns></returns>
        public virtual int Update(TEntity entity, string storedProc)
        {
            return Update(entity, storedProc, null);
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="storedProc">The stored proc.</param>
        /// <returns></returns>
        public virtual int Update(TEntity entity, string storedProc, List<DbParameter> parameters)
        {
            // Unlike Insert, a null entity is an error here.
            if (entity == null)
                throw new ArgumentNullException("entity", Repository.InvalidEntity);

            try
            {
                using (var cmd = new StoredProcCommand<TAdapter, TWrapper, TCommand, TParameter>(storedProc, Connection))
                {
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters.ToArray());

                    // Key and non-key fields are both sent so the procedure can locate the row and
                    // set its values. The result is the affected-row count reported by
                    // ExecuteNonQuery.
                    cmd.Parameters.AddRange(Mapper.MapFields(entity, FieldMappings.Key | FieldMappings.Fields).ToArray());
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (DuplicateRecordException)
            {
                throw new DuplicateRecordException(string.Format(Repository.CannotInsertEntity, typeof(TEntity).Name, entity.ToString()));
            }
            catch (Exception ex)
            {
                throw new DataException(string.Format(Repository.ErrorInsertingEntity, typeof(TEntity).Name, entity.ToString()), ex);
            }
        }
        #endregion

        #region Protected Methods (CRUD Helpers)
        /// <summary>
        /// Deletes a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected int DeleteEntity(string storedProc, List<DbParameter> parameters)
        {
            // Reading Connection here is what triggers lazy creation of the connection manager for
            // every CRUD helper.
            return RepositoryHelper<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter>.DeleteEntity(storedProc, Connection, parameters);
        }

        /// <summary>
        /// Selects a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected TEntity SelectEntity(string storedProc, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            return RepositoryHelper<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter>.SelectEntity(storedProc, Connection, mapper, fieldMappings, parameters);
        }

        /// <summary>
        /// Selects a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="doRepeat">Indicates whether the reader should attempt to recursively process.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected TEntity SelectEntity(string storedProc, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, bool doRepeat, List<DbParameter> parameters)
        {
            return RepositoryHelper<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter>.SelectEntity(storedProc, Connection, mapper, fieldMappings, doRepeat, parameters);
        }

        /// <summary>
        /// Selects a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected TEntity SelectEntity(string storedProc, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            return SelectEntity(storedProc, Mapper, fieldMappings, parameters);
        }

        /// <summary>
        /// Selects a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="doRepeat">Indicates whether the reader should attempt to recursively process.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected TEntity SelectEntity(string storedProc, FieldMappings fieldMappings, bool doRepeat, List<DbParameter> parameters)
        {
            return SelectEntity(storedProc, Mapper, fieldMappings, doRepeat, parameters);
        }

        /// <summary>
        /// Selects a given item in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected TEntity SelectEntity(string storedProc, List<DbParameter> parameters)
        {
            // Without explicit mappings, results are mapped with both key and non-key fields.
            return SelectEntity(storedProc, Mapper, FieldMappings.Key | FieldMappings.Fields, parameters);
        }

        /// <summary>
        /// Selects all entities in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected IEnumerable<TEntity> SelectEntities(string storedProc, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            return RepositoryHelper<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter>.SelectEntities(storedProc, Connection, mapper, fieldMappings, parameters);
        }

        /// <summary>
        /// Selects all entities in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected IEnumerable<TEntity> SelectEntities(string storedProc, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            return SelectEntities(storedProc, Mapper, fieldMappings, parameters);
        }

        /// <summary>
        /// Selects all entities in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="fieldMappings">The field mappings.</param>
        /// <returns></returns>
        protected IEnumerable<TEntity> SelectEntities(string storedProc, FieldMappings fieldMappings)
        {
            return SelectEntities(storedProc, Mapper, fieldMappings, null);
        }

        /// <summary>
        /// Selects all entities in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected IEnumerable<TEntity> SelectEntities(string storedProc, List<DbParameter> parameters)
        {
            return SelectEntities(storedProc, FieldMappings.Key | FieldMappings.Fields, parameters);
        }

        /// <summary>
        /// Selects all entities in the repository.
        /// </summary>
        /// <param name="storedProc">The stored proc.</param>
        /// <returns></returns>
        protected IEnumerable<TEntity> SelectEntities(string storedProc)
        {
            return SelectEntities(storedProc, FieldMappings.Key | FieldMappings.Fields, null);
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
            // Repeated calls are harmless. The manager is disposed at most once, since it is set
            // to null after disposal.
            if (!disposed)
            {
                if (disposing)
                {
                    if (connectionManager != null)
                    {
                        connectionManager.Dispose();
                        connectionManager = null;
                    }
                }
            }

            disposed = true;
        }
        #endregion
        #endregion
    }
}
