/*
 * Wraps an IDictionary in a struct, so callers can read it but cannot change it through this type.
 * Copying the struct copies only the reference, so every copy sees the same dictionary. Reads
 * forward straight to the wrapped dictionary. The mutating IDictionary and ICollection members are
 * explicit, so they appear only through those interfaces. Keys and Values come back in struct
 * wrappers that expose only a count, copying and enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    /// <summary>
    /// A read-only view of a dictionary: it sees the dictionary's later changes, and the members
    /// that would change it throw.
    /// </summary>
    public struct ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        /// <summary>
        /// False for a default view, made without a dictionary.
        /// </summary>
        public bool isInitialized
        {
            get { return _dictionary != null; }
        }

        public int Count
        {
            // Every member except isInitialized and IsReadOnly dereferences the wrapped
            // dictionary, so check isInitialized on a view that may be default.
            get { return _dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public TValue this[TKey key]
        {
            // The public indexer is get-only, and a missing key fails the way the wrapped
            // dictionary's indexer does.
            get { return _dictionary[key]; }
        }

        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get { return _dictionary[key]; }
            // Reached only through the IDictionary interface, which requires a setter.
            set { throw new NotSupportedException(); }
        }

        public KeyCollection Keys
        {
            // Makes a new wrapper on each read, holding the collection the dictionary returns.
            get { return new KeyCollection(_dictionary.Keys); }
        }

        public ValueCollection Values
        {
            get { return new ValueCollection(_dictionary.Values); }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            // Through the interface, the dictionary's own key collection is returned without a
            // wrapper.
            get { return _dictionary.Keys; }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return _dictionary.Values; }
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _dictionary.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Hands out the wrapped dictionary's own enumerator.
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            throw new NotSupportedException();
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new NotSupportedException();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Holds the collection that Keys read from the dictionary and exposes only its count,
        /// copying and enumeration.
        /// </summary>
        public struct KeyCollection : IEnumerable<TKey>
        {
            internal KeyCollection(ICollection<TKey> keys)
            {
                _keys = keys;
            }

            public int Count
            {
                get { return _keys.Count; }
            }

            public void CopyTo(TKey[] array, int index)
            {
                _keys.CopyTo(array, index);
            }

            public IEnumerator<TKey> GetEnumerator()
            {
                return _keys.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            readonly ICollection<TKey> _keys;
        }

        public struct ValueCollection : IEnumerable<TValue>
        {
            internal ValueCollection(ICollection<TValue> values)
            {
                _values = values;
            }

            public int Count
            {
                get { return _values.Count; }
            }

            public void CopyTo(TValue[] array, int index)
            {
                _values.CopyTo(array, index);
            }

            public IEnumerator<TValue> GetEnumerator()
            {
                return _values.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            readonly ICollection<TValue> _values;
        }

        readonly IDictionary<TKey, TValue> _dictionary;
    }
}
