using System;
using System.Collections.Generic;
using System.Data.Common;
using Halcyon.Data.Entities;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Repository;
using Halcyon.Data.Infrastructure;

namespace Halcyon.Data.Services
{
    /// <summary>
    /// Base class for all business logic tiers
    /// </summary>
    /// <typeparam name="TAdapter">The adapter type.</typeparam>
    /// <typeparam name="TWrapper">The command wrapper type.</typeparam>
    /// <typeparam name="TCommand">The command type.</typeparam>
    /// <typeparam name="TConnection">The connection type.</typeparam>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    /// <typeparam name="TParameter">The parameter type.</typeparam>
    /// <typeparam name="TRepository">The repository type.</typeparam>
    /// <typeparam name="TString">The connection string type.</typeparam>
    public abstract class ServiceBase<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter, TRepository, TString>
        : IDataService<TEntity>, IDisposable
        where TAdapter : DbDataAdapter, new()
        where TWrapper : CommandWrapper<TCommand>, new()
        where TCommand : DbCommand, new()
        where TConnection : DbConnection, new()
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
        where TRepository : RepositoryBase<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter, TString>
        where TString : ConnectionStringBase, new()
    {
        #region Variables
        /// <summary>
        /// The service owns this repository and disposes it in Dispose. A repository shared by two
        /// services is disposed by whichever service is disposed first.
        /// </summary>
        protected TRepository repository;
        /// <summary>
        /// Null when the service is built with the single-argument constructor.
        /// </summary>
        protected IValidationDictionary validationDictionary;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBase&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TRepository, TString&gt;"/> class.
        /// </summary>
        /// <param name="repository">Repository.</param>
        public ServiceBase(TRepository repository)
            : this(null, repository)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBase&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TRepository, TString&gt;"/> class.
        /// </summary>
        /// <param name="repository">Repository.</param>
        /// <param name="validationDictionary">Validation dictionary.</param>
        public ServiceBase(IValidationDictionary validationDictionary, TRepository repository)
        {
            this.validationDictionary = validationDictionary;
            this.repository = repository;
        }

        /// <summary>
        /// Releases unmanaged resources before the instance is reclaimed by garbage collection.
        /// </summary>
        ~ServiceBase()
        {
            // Dispose(false) leaves the repository alone. Disposing it stays with the disposing
            // path, which clears it.
            Dispose(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the validation dictionary.
        /// </summary>
        /// <value>The validation dictionary.</value>
        public IValidationDictionary ValidationDictionary
        {
            get
            {
                return validationDictionary;
            }
        }
        #endregion

        #region IDataService Members
        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual int Delete(TEntity entity)
        {
            // The CRUD members delegate straight to the repository without calling Validate.
            // Callers or overriding members decide when validation runs.
            return repository.Delete(entity);
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual TEntity Insert(TEntity entity)
        {
            return repository.Insert(entity);
        }

        /// <summary>
        /// Inserts all entities from a List&lt;TEntity&gt;.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns/>
        public virtual void InsertMany(List<TEntity> entities)
        {
            repository.InsertMany(entities);
        }

        /// <summary>
        /// Selects the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual TEntity Select(TEntity entity)
        {
            return repository.Select(entity);
        }

        /// <summary>
        /// Selects all entities.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> SelectAll()
        {
            return repository.SelectAll();
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public virtual int Update(TEntity entity)
        {
            return repository.Update(entity);
        }

        /// <summary>
        /// Validates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="mode">The validation mode.</param>
        /// <returns></returns>
        public abstract bool Validate(TEntity entity, ValidationMode mode);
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
                    // After this the service has no repository, so CRUD calls can no longer be
                    // made on it.
                    if (repository != null)
                    {
                        repository.Dispose();
                        repository = null;
                    }
                }
            }

            disposed = true;
        }
        #endregion
    }
}
