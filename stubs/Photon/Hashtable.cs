// Stand-in for ExitGames.Client.Photon's Hashtable: a dictionary whose indexer gives null for a missing key, and whose entries read as DictionaryEntry or as KeyValuePair.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }

        public new Enumerator GetEnumerator()
        {
            return new Enumerator(base.GetEnumerator());
        }

        /// <summary>
        /// Photon's Hashtable enumerates DictionaryEntry values. This enumerator yields Entry,
        /// which converts to either pair type, and it implements no IEnumerator interface.
        /// </summary>
        public struct Enumerator
        {
            private Dictionary<object, object>.Enumerator _entries;

            internal Enumerator(Dictionary<object, object>.Enumerator entries)
            {
                _entries = entries;
            }

            public Entry Current
            {
                get { return new Entry(_entries.Current.Key, _entries.Current.Value); }
            }

            public bool MoveNext()
            {
                return _entries.MoveNext();
            }
        }

        public struct Entry
        {
            public readonly object Key;
            public readonly object Value;

            public Entry(object key, object value)
            {
                Key = key;
                Value = value;
            }

            public static implicit operator DictionaryEntry(Entry entry)
            {
                return new DictionaryEntry(entry.Key, entry.Value);
            }

            public static implicit operator KeyValuePair<object, object>(Entry entry)
            {
                return new KeyValuePair<object, object>(entry.Key, entry.Value);
            }
        }
    }
}
