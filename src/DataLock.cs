/*
 * Maps numeric ids to shared reader-writer locks and runs a caller's delegate under a read,
 * upgradeable-read or write lock on one id or on several. Each id's lock is created once in a
 * global table and is also filed under one or more ordering levels. Single-id calls register the
 * id at level 2 through GetLock. Multi-id calls take locks level by level, 0 then 1 then 2, and
 * release them in reverse, so callers that use levels agree on one acquisition order. A thread
 * that already holds a covering lock on an id just runs the body, because the locks are created
 * without recursion support.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Builds its message from the id at construction, and Message returns that text in place of
    /// the base text.
    /// </summary>
    public class MissingLockException : Exception
    {
        private readonly string msg;
        public MissingLockException(string id)
        {
            msg = "Missing readerwriterlock for the id " + id;
        }

        public override string Message => msg;
    }

    [CLSCompliant(false)]
    public class DataLock
    {
        /// <summary>
        /// The multi-id methods enter lower levels first; an id filed at several levels is entered
        /// at the lowest of them.
        /// </summary>
        public enum LockLevel { Level0, Level1, Level2 }
        private enum LockType { Read, UpgradeableRead, Write }

        // Concurrent dictionary for holding all locks. New locks can be added or removed by multiple threads at the same time.
        private static readonly ConcurrentDictionary<uint, ReaderWriterLockSlim> _lockDict = new ConcurrentDictionary<uint, ReaderWriterLockSlim>();

        // Dictionaries for holding locks in the order they must be locked. Level 0 then level 1 and finally level 2.
        // Like _lockDict, they are concurrent, since threads add and remove ids while others look them up.
        private static readonly ConcurrentDictionary<uint, ReaderWriterLockSlim> _level0Locks = new ConcurrentDictionary<uint, ReaderWriterLockSlim>();
        private static readonly ConcurrentDictionary<uint, ReaderWriterLockSlim> _level1Locks = new ConcurrentDictionary<uint, ReaderWriterLockSlim>();
        private static readonly ConcurrentDictionary<uint, ReaderWriterLockSlim> _level2Locks = new ConcurrentDictionary<uint, ReaderWriterLockSlim>();

        /// <summary>
        /// Returns the id's lock, creating it on first use, and files the id at level 2 as well; an
        /// id already filed at level 0 or 1 stays there too, so it ends up in two tables.
        /// </summary>
        public static ReaderWriterLockSlim GetLock(uint id)
        {
            var rwls = _lockDict.GetOrAdd(id, s => new ReaderWriterLockSlim());
            AddLock(id, LockLevel.Level2); // No locking order defined for the lock id -> treat it as a level2 lock
            return rwls;
        }

        /// <summary>
        /// The level tables hold the same instance as _lockDict, so single-id and multi-id calls
        /// contend on one lock. Registering an id again at the same level keeps the existing entry,
        /// and a level value outside the three defined ones only creates the lock.
        /// </summary>
        public static void AddLock(uint id, LockLevel level)
        {
            var rwls = _lockDict.GetOrAdd(id, s => new ReaderWriterLockSlim());

            switch (level)
            {
                case LockLevel.Level0:
                    if (!_level0Locks.ContainsKey(id))
                    {
                        _level0Locks.TryAdd(id, rwls);
                    }
                    break;
                case LockLevel.Level1:
                    if (!_level1Locks.ContainsKey(id))
                    {
                        _level1Locks.TryAdd(id, rwls);
                    }
                    break;
                case LockLevel.Level2:
                    if (!_level2Locks.ContainsKey(id))
                    {
                        _level2Locks.TryAdd(id, rwls);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs body under a read lock and returns its result. If this thread already holds any
        /// mode of the lock, entering again would throw LockRecursionException, and a held
        /// upgradeable or write lock already keeps writers out, so body runs without a new lock.
        /// </summary>
        public static T ExecReadLock<T>(uint id, Func<T> body)
        {
            var rwls = GetLock(id);

            if (rwls.IsReadLockHeld || rwls.IsUpgradeableReadLockHeld || rwls.IsWriteLockHeld)
            {
                return body();
            }

            try
            {
                rwls.EnterReadLock();
                return body();
            }
            finally
            {
                rwls.ExitReadLock();
            }
        }

        /// <summary>
        /// Only one thread at a time may hold the upgradeable mode, so body can later take the
        /// write lock on the same id through ExecWriteLock without giving up its read access. A
        /// held write or upgradeable lock is reused as it is.
        /// </summary>
        public static T ExecUpgradeableReadLock<T>(uint id, Func<T> body)
        {
            var rwls = GetLock(id);

            if (rwls.IsUpgradeableReadLockHeld || rwls.IsWriteLockHeld)
            {
                return body();
            }

            try
            {
                rwls.EnterUpgradeableReadLock();
                return body();
            }
            finally
            {
                rwls.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Takes upgradeable read locks on every registered id in ids through Lock and releases
        /// them after body, even when body throws.
        /// </summary>
        public static T ExecUpgradeableReadLock<T>(List<uint> ids, Func<T> body)
        {
            var locks = new List<ReaderWriterLockSlim>();

            try
            {
                Lock(ids, LockType.UpgradeableRead, locks);
                return body();
            }
            finally
            {
                Unlock(locks, LockType.UpgradeableRead);
            }
        }

        /// <summary>
        /// Follows the same rules as the Func overload, for a body with no result.
        /// </summary>
        public static void ExecReadLock(uint id, Action body)
        {
            var rwls = GetLock(id);

            if (rwls.IsReadLockHeld || rwls.IsUpgradeableReadLockHeld || rwls.IsWriteLockHeld)
            {
                body();
                return;
            }

            try
            {
                rwls.EnterReadLock();
                body();
            }
            finally
            {
                rwls.ExitReadLock();
            }
        }

        public static void ExecUpgradeableReadLock(uint id, Action body)
        {
            var rwls = GetLock(id);

            if (rwls.IsUpgradeableReadLockHeld || rwls.IsWriteLockHeld)
            {
                body();
                return;
            }

            try
            {
                rwls.EnterUpgradeableReadLock();
                body();
            }
            finally
            {
                rwls.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// If this thread holds only the upgradeable lock, EnterWriteLock upgrades it, and the
        /// ExitWriteLock in finally returns the thread to the upgradeable mode its outer call still
        /// holds.
        /// </summary>
        public static T ExecWriteLock<T>(uint id, Func<T> body)
        {
            var rwls = GetLock(id);

            if (rwls.IsWriteLockHeld)
            {
                return body();
            }

            try
            {
                rwls.EnterWriteLock();
                return body();
            }
            finally
            {
                rwls.ExitWriteLock();
            }
        }

        public static void ExecWriteLock(uint id, Action body)
        {
            var rwls = GetLock(id);

            if (rwls.IsWriteLockHeld)
            {
                body();
                return;
            }

            try
            {
                rwls.EnterWriteLock();
                body();
            }
            finally
            {
                rwls.ExitWriteLock();
            }
        }

        /// <summary>
        /// Each id must already be registered through GetLock or AddLock, because Lock looks ids up
        /// only in the level tables and skips any id it doesn't find.
        /// </summary>
        public static void ExecWriteLock(List<uint> ids, Action body)
        {
            var locks = new List<ReaderWriterLockSlim>();

            try
            {
                Lock(ids, LockType.Write, locks);
                body();
            }
            finally
            {
                Unlock(locks, LockType.Write);
            }
        }

        public static T ExecWriteLock<T>(List<uint> ids, Func<T> body)
        {
            var locks = new List<ReaderWriterLockSlim>();

            try
            {
                Lock(ids, LockType.Write, locks);
                return body();
            }
            finally
            {
                Unlock(locks, LockType.Write);
            }
        }

        /// <summary>
        /// Disposes the lock and drops the id from the level tables. A later GetLock for the same id
        /// creates a fresh instance.
        /// </summary>
        public static void RemoveLock(uint id)
        {
            ReaderWriterLockSlim rwls;
            _lockDict.TryRemove(id, out rwls);
            _level0Locks.TryRemove(id, out _);
            _level1Locks.TryRemove(id, out _);
            _level2Locks.TryRemove(id, out _);
            // When the id had no lock, TryRemove leaves rwls null and nothing is disposed.
            if (rwls != null)
            {
                rwls.Dispose();
            }
        }

        /// <summary>
        /// Makes three passes over the ids, one per level, so the acquisition order depends on
        /// level first and on list position second. The caller's list gets only the locks entered
        /// here, in the order they were taken, so the caller releases them even when a later one
        /// throws.
        /// </summary>
        private static void Lock(List<uint> ids, LockType ltype, List<ReaderWriterLockSlim> locks)
        {
            // Example: with 3 filed at level 0, 9 at level 1 and 7 only at level 2, the ids [7, 3,
            // 9] are entered as 3, 9, 7, and Unlock releases them as 7, 9, 3.
            for (var i = 0; i < ids.Count; i++)
            {
                ReaderWriterLockSlim rwls = null;
                if (_level0Locks.ContainsKey(ids[i]))
                {
                    rwls = _level0Locks[ids[i]];
                }

                // TryLock returns false for a lock this thread already holds in a covering mode,
                // so that lock isn't added and Unlock never exits it twice. This is what happens
                // for an id filed at two levels.
                if (rwls != null && TryLock(rwls, ltype))
                {
                    locks.Add(rwls);
                }
            }

            for (var i = 0; i < ids.Count; i++)
            {
                ReaderWriterLockSlim rwls = null;
                if (_level1Locks.ContainsKey(ids[i]))
                {
                    rwls = _level1Locks[ids[i]];
                }

                if (rwls != null && TryLock(rwls, ltype))
                {
                    locks.Add(rwls);
                }
            }

            for (var i = 0; i < ids.Count; i++)
            {
                ReaderWriterLockSlim rwls = null;
                if (_level2Locks.ContainsKey(ids[i]))
                {
                    rwls = _level2Locks[ids[i]];
                }

                if (rwls != null && TryLock(rwls, ltype))
                {
                    locks.Add(rwls);
                }
            }
        }

        /// <summary>
        /// Enters the lock in the requested mode unless this thread already holds a mode that
        /// includes it, and reports whether it entered. Write is skipped only when the write lock
        /// itself is held, so a held upgradeable lock gets upgraded.
        /// </summary>
        private static bool TryLock(ReaderWriterLockSlim rwls, LockType ltype)
        {
            var isLocked = false;

            switch (ltype)
            {
                case LockType.Read:
                    if (!rwls.IsReadLockHeld && !rwls.IsUpgradeableReadLockHeld && !rwls.IsWriteLockHeld)
                    {
                        rwls.EnterReadLock();
                        isLocked = true;
                    }
                    break;
                case LockType.UpgradeableRead:
                    if (!rwls.IsUpgradeableReadLockHeld && !rwls.IsWriteLockHeld)
                    {
                        rwls.EnterUpgradeableReadLock();
                        isLocked = true;
                    }
                    break;
                case LockType.Write:
                    if (!rwls.IsWriteLockHeld)
                    {
                        rwls.EnterWriteLock();
                        isLocked = true;
                    }
                    break;

                default:
                    break;
            }

            return isLocked;
        }

        /// <summary>
        /// Walks the list from the end, releasing locks in the reverse order of acquisition, and
        /// exits every entry in the one mode it was entered with; an empty list releases nothing.
        /// </summary>
        private static void Unlock(List<ReaderWriterLockSlim> locks, LockType ltype)
        {
            switch (ltype)
            {
                case LockType.Read:
                    for (var i = locks.Count; i != 0; i--)
                    {
                        var rwls = locks[i - 1];
                        rwls.ExitReadLock();
                    }
                    break;
                case LockType.UpgradeableRead:
                    for (var i = locks.Count; i != 0; i--)
                    {
                        var rwls = locks[i - 1];
                        rwls.ExitUpgradeableReadLock();
                    }
                    break;
                case LockType.Write:
                    for (var i = locks.Count; i != 0; i--)
                    {
                        var rwls = locks[i - 1];
                        rwls.ExitWriteLock();
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
