/*
 * Caches one value per key, building a missing value with the creator function passed in. Get
 * reads the current dictionary without taking a lock and calls AddValue only on a miss. Once a
 * dictionary exists, AddValue copies it under the lock, adds the key to the copy and swaps the
 * copy in, so the dictionary a reader already holds is left as it was. Two threads missing the
 * same key may both run the creator, but the value stored first is the one every later call
 * returns.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;
        private readonly object _lock = new object();

        /// <summary>
        /// A null creator throws ArgumentNullException here; the dictionary stays null until the
        /// first Get adds a key.
        /// </summary>
        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs before the lock is taken, so a slow creator does not hold up other
            // threads, but it can run more than once for the same key.
            TValue addedValue = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = addedValue;
                }
                else
                {
                    // double check locking
                    TValue value;
                    // If another thread stored this key after our miss, its value is returned and
                    // the one just built is dropped, so each key keeps a single value.
                    if (_store.TryGetValue(key, out value))
                    {
                        return value;
                    }

                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = addedValue;

                    _store = newStore;
                }

                return addedValue;
            }
        }
    }
}
