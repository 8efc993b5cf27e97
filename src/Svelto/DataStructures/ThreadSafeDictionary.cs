/*
 * Wraps a Dictionary so that every access passes through one ReaderWriterLockSlim. The indexer
 * get, ContainsKey and TryGetValue take the read lock, while the indexer set and Remove take the
 * write lock. Each releases its lock in a finally block, so a call that throws still frees it.
 */
using System.Collections.Generic;
using System.Threading;

namespace Svelto.DataStructures
{
    /// <summary>
    /// A dictionary that several threads may read and write: readers share a lock, a writer holds
    /// it alone.
    /// </summary>
    public class ThreadSafeDictionary<TKey, TValue>
    {
        public ThreadSafeDictionary(int capacity)
        {
            // The capacity only presizes the inner dictionary, and a negative value makes the
            // Dictionary constructor throw.
            _dictionary = new Dictionary<TKey, TValue>(capacity);
        }

        public TValue this[TKey key]
        {
            get
            {
                _lock.EnterReadLock();
                // A missing key throws KeyNotFoundException here. A ContainsKey check followed by
                // this getter is two separate lock holds, so another thread can remove the key in
                // between. TryGetValue does both under one hold.
                try { return _dictionary[key]; }
                finally { _lock.ExitReadLock(); }
            }
            set
            {
                _lock.EnterWriteLock();
                // Adds a new key or overwrites an existing one, without throwing for duplicates.
                try { _dictionary[key] = value; }
                finally { _lock.ExitWriteLock(); }
            }
        }

        public bool Remove(TKey key)
        {
            _lock.EnterWriteLock();
            try { return _dictionary.Remove(key); }
            finally { _lock.ExitWriteLock(); }
        }

        public bool ContainsKey(TKey key)
        {
            _lock.EnterReadLock();
            try { return _dictionary.ContainsKey(key); }
            finally { _lock.ExitReadLock(); }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            _lock.EnterReadLock();
            try { return _dictionary.TryGetValue(key, out value); }
            finally { _lock.ExitReadLock(); }
        }

        readonly Dictionary<TKey, TValue> _dictionary;
        /// <summary>
        /// SupportsRecursion lets a thread that already holds the lock enter it again instead of
        /// throwing.
        /// </summary>
        readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    }
}
