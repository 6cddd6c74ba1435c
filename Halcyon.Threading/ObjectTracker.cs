/*
 * Wraps ReaderWriterLockSlim locks, created with recursion allowed, around a single shared object
 * or a list. ObjectLock owns one instance of T and one lock, and hands out ObjectGuard objects.
 * Each guard enters the requested mode as it is built and leaves it when disposed, so a using
 * block bounds the locked region. ThreadList returns its list straight from Lock and relies on the
 * caller to call Unlock with the same mode. Both run the same checks before entering or leaving,
 * so a combination the lock would refuse throws a LockRecursionException with a descriptive
 * message, and every exit must happen on the thread that entered.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Halcyon.Threading
{
    /// <summary>
    /// Scoped hold on a lock shared with an ObjectLock: construction enters the lock in one mode,
    /// and Dispose exits that same mode once.
    /// </summary>
    public class ObjectGuard<T> : IDisposable where T : class, new()
    {
        /** Fields *********************************************/

        T data;
        /// <summary>
        /// Shared with the ObjectLock and with every other guard it hands out; this guard only
        /// enters and exits it and never disposes it.
        /// </summary>
        ReaderWriterLockSlim objectLock;
        /// <summary>
        /// Kept so that Dispose exits the mode the constructor entered.
        /// </summary>
        LockType lockType;

        private bool disposed = false;

        /** Constructors ***************************************/

        public ObjectGuard(ReaderWriterLockSlim objectLock, T guarded, LockType lockType)
        {
            this.data = guarded;
            this.objectLock = objectLock;
            this.lockType = lockType;

            // Entering here means a guard exists only while its mode is held; if Lock throws, no
            // guard is returned and nothing needs releasing.
            Lock(this.lockType);
        }

        /// <summary>
        /// Runs only when Dispose was never called; with disposing false it does not exit the lock,
        /// so a guard that is never disposed leaves the lock held.
        /// </summary>
        ~ObjectGuard()
        {
            Dispose(false);
        }

        /** Properties *****************************************/

        public T Data { get { return this.data; } }

        /** Methods ********************************************/

        private T Lock(LockType lockType)
        {
            // The Is*Held checks refer to the calling thread only. The lock supports recursion, so
            // a nested guard enters it again and its Dispose undoes only that entry; a combination
            // the lock would refuse throws.
            switch (lockType)
            {
                // A read lock cannot be upgraded, so read followed by upgradeable is refused; an
                // upgradeable lock already held is entered again.
                case LockType.UpgradeableRead:
                    if (this.objectLock.IsReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Read Lock Already Held]");
                    if (this.objectLock.IsWriteLockHeld)
                        throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Write Lock Already Held]");
                    this.objectLock.EnterUpgradeableReadLock();
                    break;
                case LockType.Write:
                    if (this.objectLock.IsReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Write Lock [Non-Upgradeable Read Lock Already Held]");
                    // With the upgradeable lock held this upgrades to write; a write lock already
                    // held is entered again.
                    this.objectLock.EnterWriteLock();
                    break;
                // Handles read and any other LockType value.
                default:
                    if (this.objectLock.IsUpgradeableReadLockHeld)
                        throw new LockRecursionException("Cannot Enter Read Lock [Upgradeable Read Lock Already Held]");
                    // A write lock already covers reading, so no read lock is entered under it,
                    // and the matching Unlock skips the exit. A nested read enters it again.
                    if (!this.objectLock.IsWriteLockHeld)
                        this.objectLock.EnterReadLock();
                    break;
            }
            // The constructor ignores this value; callers reach the object through Data.
            return this.data;
        }

        /// <summary>
        /// The checks before each exit only choose which LockRecursionException is thrown when the
        /// thread does not hold the named mode but holds a conflicting one; if it holds neither,
        /// the Exit call itself fails.
        /// </summary>
        public void Unlock(LockType lockType)
        {
            switch (lockType)
            {
                case LockType.UpgradeableRead:
                    if (!this.objectLock.IsUpgradeableReadLockHeld)
                    {
                        if (this.objectLock.IsReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Read Lock Currently Held]");
                        if (this.objectLock.IsWriteLockHeld)
                            throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Write Lock Currently Held]");
                    }

                    this.objectLock.ExitUpgradeableReadLock();

                    break;
                case LockType.Write:

                    // For example, a thread holding only an upgradeable lock that asks to exit
                    // write reaches the second throw.
                    if (!this.objectLock.IsWriteLockHeld)
                    {
                        if (this.objectLock.IsReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Write Lock [Read Lock Currently Held]");
                        if (this.objectLock.IsUpgradeableReadLockHeld)
                            throw new LockRecursionException("Cannot Exit Write Lock [Upgradeable Read Lock Currently Held]");
                    }

                    // Under an upgradeable lock this drops back to upgradeable mode, which still
                    // needs its own guard or Unlock to be released.
                    this.objectLock.ExitWriteLock();

                    break;
                default:
                    if (this.objectLock.IsUpgradeableReadLockHeld)
                        throw new LockRecursionException("Cannot Exit Read Lock [Upgradeable Read Lock Currently Held]");
                    // Mirrors Lock: a read requested under a write lock entered nothing, so with
                    // only the write held nothing is exited here.
                    if (this.objectLock.IsReadLockHeld)
                        this.objectLock.ExitReadLock();
                    break;
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the guard instance
        /// </summary>
        public void Dispose()
        {
            // Must run on the thread that created the guard, because the lock tracks ownership per
            // thread.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose does nothing, so each guard exits the lock at most once.
            if (!this.disposed)
            {
                if (disposing)
                {
                    Unlock(this.lockType);
                    // Dropping the reference leaves the shared lock to the ObjectLock, which alone
                    // disposes it.
                    this.objectLock = null;
                }
                this.disposed = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Owns one instance of T and the lock guarding it; access to the instance goes through guards
    /// obtained from Lock.
    /// </summary>
    public class ObjectLock<T> : IDisposable where T : class, new()
    {
        /** Fields *********************************************/

        T locked;
        ReaderWriterLockSlim objectLock;

        private bool disposed = false;

        /** Constructors ***************************************/

        public ObjectLock()
        {
            // The new() constraint lets this class create the guarded instance itself, so no
            // outside reference to it exists at creation.
            this.locked = new T();
            // Recursion lets one thread nest guards, such as a write guard inside an upgradeable
            // guard, or two read guards.
            this.objectLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        ~ObjectLock()
        {
            Dispose(false);
        }

        /** Methods ********************************************/

        public ObjectGuard<T> Lock(LockType lockType)
        {
            // Each call returns a new guard that already holds the mode, to be disposed on the
            // same thread. After this object is disposed the lock field is null, and the guard's
            // constructor fails on its first use of it.
            return new ObjectGuard<T>(this.objectLock, this.locked, lockType);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the lock instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Guards that are still alive keep their own reference to this lock, so they
                    // need to be disposed before this call.
                    this.objectLock.Dispose();
                    this.objectLock = null;
                }
                this.disposed = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// This class encapsulates a ReaderWriterLockSlim to provide a read/write locking
    /// mechanism for a Generic List of type T.  Use this class in place of a .NET Generic List
    /// and it provides thread-safe locking to your List.
    /// </summary>
    public class ThreadList<T> : IDisposable where T : class
    {
        /** Fields *********************************************/

        List<T> list;
        /// <summary>
        /// Unlike ObjectLock, no guard object exists here, so every Lock needs a matching Unlock.
        /// </summary>
        ReaderWriterLockSlim listLock;

        private bool disposed = false;

        /** Constructors ***************************************/

        public ThreadList()
        {
            this.list = new List<T>();
            // Same recursion policy as ObjectLock, so a thread can nest Lock calls as long as each
            // has its own Unlock.
            this.listLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        /// <summary>
        /// The finalizer path does not dispose the lock.
        /// </summary>
        ~ThreadList()
        {
            Dispose(false);
        }

        /** Methods ********************************************/

        public List<T> Lock(LockType lockType)
        {
            // Same entry rules as ObjectGuard.Lock: upgradeable is refused under read or write,
            // write is refused under read, and read is refused under upgradeable; a read under a
            // write enters nothing.
            switch (lockType)
            {
                case LockType.UpgradeableRead:
                    if (this.listLock.IsReadLockHeld) throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Read Lock Already Held");
                    if (this.listLock.IsWriteLockHeld) throw new LockRecursionException("Cannot Enter Upgradeable Read Lock [Write Lock Already Held");
                    this.listLock.EnterUpgradeableReadLock();
                    break;
                case LockType.Write:
                    if (this.listLock.IsReadLockHeld) throw new LockRecursionException("Cannot Enter Write Lock [Non-Upgradeable Read Lock Already Held");
                    this.listLock.EnterWriteLock();
                    break;
                default:
                    if (this.listLock.IsUpgradeableReadLockHeld) throw new LockRecursionException("Cannot Enter Read Lock [Upgradeable Read Lock Already Held");
                    if (!this.listLock.IsWriteLockHeld) this.listLock.EnterReadLock();
                    break;
            }
            // The live list itself is returned; touching it after the matching Unlock happens
            // outside the lock.
            return this.list;
        }

        /// <summary>
        /// Must be called on the locking thread with the same LockType given to Lock; a mismatched
        /// type either throws or releases a different mode.
        /// </summary>
        public void Unlock(LockType lockType)
        {
            switch (lockType)
            {
                case LockType.UpgradeableRead:
                    // Same exit checks as ObjectGuard.Unlock.
                    if (!this.listLock.IsUpgradeableReadLockHeld)
                    {
                        if (this.listLock.IsReadLockHeld) throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Read Lock Currently Held]");
                        if (this.listLock.IsWriteLockHeld) throw new LockRecursionException("Cannot Exit Upgradeable Read Lock [Write Lock Currently Held]");
                    }
                    
                    this.listLock.ExitUpgradeableReadLock();
                    
                    break;
                case LockType.Write:

                    if (!this.listLock.IsWriteLockHeld)
                    {
                        if (this.listLock.IsReadLockHeld) throw new LockRecursionException("Cannot Exit Write Lock [Read Lock Currently Held]");
                        if (this.listLock.IsUpgradeableReadLockHeld) throw new LockRecursionException("Cannot Exit Write Lock [Upgradeable Read Lock Currently Held]");
                    }

                    this.listLock.ExitWriteLock();

                    break;
                default:
                    if (this.listLock.IsUpgradeableReadLockHeld)
                    {
                        throw new LockRecursionException("Cannot Exit Read Lock [Upgradeable Read Lock Currently Held]");
                    }
                    // A read taken under a write entered nothing, so this exits nothing and the
                    // write lock stays held until Unlock(Write).
                    if (this.listLock.IsReadLockHeld)
                    {
                        this.listLock.ExitReadLock();
                    }
                    break;
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the List instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The field is not cleared here, so later calls to Lock or Unlock reach the
                    // disposed lock.
                    this.listLock.Dispose();
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
