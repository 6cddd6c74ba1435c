using System;
using System.Data.Common;
using System.Threading;
using Halcyon.Data.Entities;
using Halcyon.Data.Repository;
using Halcyon.Data.Infrastructure;
using Halcyon.Threading;

namespace Halcyon.Data.Threading
{
    /// <summary>
    /// A collection of threadable entities.
    /// </summary>
    /// <typeparam name="TAdapter">The adapter type.</typeparam>
    /// <typeparam name="TWrapper">The command wrapper type.</typeparam>
    /// <typeparam name="TCommand">The command type.</typeparam>
    /// <typeparam name="TConnection">The connection type.</typeparam>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    /// <typeparam name="TParameter">The parameter type.</typeparam>
    /// <typeparam name="TRepository">The repository type.</typeparam>
    /// <typeparam name="TString">The connection string type.</typeparam>
    public abstract class ThreadRepository<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter, TRepository, TString>
        : IDisposable
        where TAdapter : DbDataAdapter, new()
        where TWrapper : CommandWrapper<TCommand>, new()
        where TCommand : DbCommand, new()
        where TConnection : DbConnection, new()
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
        where TRepository : RepositoryBase<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter, TString>, new()
        where TString : ConnectionStringBase, new()
    {
        #region Variables
        private TRepository repository;
        /// <summary>
        /// A single lock guards the one repository instance. Lock hands out the repository only
        /// after the lock is acquired, and every Lock must be paired with Unlock of the same type.
        /// The lock supports recursion, so nested pairs on one thread each enter and exit it once.
        /// </summary>
        private ReaderWriterLockSlim listLock;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadRepository&lt;TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter,
        /// TRepository, TString&gt;"/> class.
        /// </summary>
        public ThreadRepository()
            : base()
        {
            listLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            repository = new TRepository();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Locks the engine with the specified lock type.
        /// </summary>
        /// <param name="lockType">Type of the lock.</param>
        public TRepository Lock(LockType lockType)
        {
            switch (lockType)
            {
                case LockType.UpgradeableRead:
                    // An upgradeable lock cannot be taken while a read or write lock is held.
                    // Nested Lock calls enter it again, so each is undone by its own Unlock.
                    if (listLock.IsReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Read Lock Already Held");
                    else if (listLock.IsWriteLockHeld)
                        throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Write Lock Already Held");

                    listLock.EnterUpgradeableReadLock();

                    break;
                case LockType.Write:
                    // A read lock can never be upgraded. Holding the upgradeable lock, this enters
                    // the write lock to upgrade; a write lock already held is entered again.
                    if (listLock.IsReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Write Lock [Non-Upgradeable Read Lock Already Held");
                    else
                        listLock.EnterWriteLock();

                    break;
                default:
                    if (listLock.IsUpgradeableReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Read Lock [Upgradeable Read Lock Already Held");

                    // Under a write lock the read is already covered, so no read lock is taken.
                    // The matching Unlock then finds no read lock and does nothing. A nested read
                    // enters the read lock again.
                    if (!listLock.IsWriteLockHeld)
                        listLock.EnterReadLock();

                    break;
            }

            return repository;
        }

        /// <summary>
        /// Unlocks the engine with the specified lock type.
        /// </summary>
        /// <param name="lockType">Type of the lock.</param>
        public void Unlock(LockType lockType)
        {
            switch (lockType)
            {
                case LockType.UpgradeableRead:
                    // When no lock is held at all, ExitUpgradeableReadLock itself throws
                    // SynchronizationLockException.
                    if (!listLock.IsUpgradeableReadLockHeld)
                    {
                        if (listLock.IsReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Read Lock Currently Held]");
                        else if (listLock.IsWriteLockHeld)
                            throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Write Lock Currently Held]");
                    }

                    listLock.ExitUpgradeableReadLock();
                    break;
                case LockType.Write:
                    if (!listLock.IsWriteLockHeld)
                    {
                        if (listLock.IsReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Write Lock [Read Lock Currently Held]");
                        else if (listLock.IsUpgradeableReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Write Lock [Upgradeable Read Lock Currently Held]");
                    }

                    listLock.ExitWriteLock();
                    break;
                default:
                    // Unlocking a read that was never entered, for example under a write lock, is
                    // a no-op.
                    if (listLock.IsUpgradeableReadLockHeld)
                    {
                        throw new LockRecursionException("Cannot Exit Read Lock [Upgradeable Read Lock Currently Held]");   
                    }
                    else if (listLock.IsReadLockHeld)
                        listLock.ExitReadLock();

                    break;
            }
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
                    // The lock must not be disposed while threads still hold it.
                    listLock.Dispose();
                }

                disposed = true;
            }
        }
        #endregion
    }
}
