/*
 * Checks that repository, object and list locks each count nested takes on one thread, using one
 * shared helper for all three. Repositories closes ThreadRepository over the SQL client types,
 * Row, PlainRepository and TestConnectionString so that it can be built without arguments.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Backend.Tests.Data;
using Halcyon.Data.Threading;
using Halcyon.Sql.Repository;
using Halcyon.Threading;
using Xunit;

namespace Backend.Tests.Threading
{
    public class PlainRepository : DeviceLikeRepository
    {
        public PlainRepository() : base(-1) { }
    }

    public class Repositories : ThreadRepository<SqlDataAdapter, SqlCommandWrapper, SqlCommand, SqlConnection, Row, SqlParameter, PlainRepository, TestConnectionString> { }

    public class LocksTests
    {
        /// <summary>
        /// Each kind of lock taken twice on one thread and unlocked once is still held: the lock
        /// it refuses is still refused, and the outer unlock releases it.
        /// </summary>
        private static void NestedPairsHoldUntilTheOuterUnlock(Action<LockType> takeLock, Action<LockType> unlock)
        {
            foreach (LockType type in new[] { LockType.Read, LockType.UpgradeableRead, LockType.Write })
            {
                takeLock(type);
                // A second take of the same kind on the same thread must succeed.
                takeLock(type);
                unlock(type);
                // A held Read or Write lock must refuse UpgradeableRead, and a held
                // UpgradeableRead lock must refuse Read.
                Assert.Throws<LockRecursionException>(() => takeLock(type == LockType.UpgradeableRead ? LockType.Read : LockType.UpgradeableRead));
                unlock(type);
            }
        }

        [Fact]
        public void NestedRepositoryLocksHoldUntilTheOuterUnlock()
        {
            using (Repositories repositories = new Repositories())
                NestedPairsHoldUntilTheOuterUnlock(type => repositories.Lock(type), repositories.Unlock);
        }

        [Fact]
        public void NestedGuardsAndListLocksHoldUntilTheOuterUnlock()
        {
            using (ObjectLock<object> objectLock = new ObjectLock<object>())
            {
                System.Collections.Generic.Stack<ObjectGuard<object>> guards = new System.Collections.Generic.Stack<ObjectGuard<object>>();
                // Each Lock returns a guard. The stack disposes the most recent guard first, so a
                // guard's Dispose serves as the unlock.
                NestedPairsHoldUntilTheOuterUnlock(type => guards.Push(objectLock.Lock(type)), type => guards.Pop().Dispose());
            }
            using (ThreadList<object> list = new ThreadList<object>())
                NestedPairsHoldUntilTheOuterUnlock(type => list.Lock(type), list.Unlock);
        }
    }
}
