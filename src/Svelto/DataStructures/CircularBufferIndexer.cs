using System.Collections.Generic;

namespace Svelto.DataStructures
{
    /// <summary>
    /// A dictionary of a fixed capacity: adding a key past it forgets the oldest key; adding a key
    /// that it holds replaces its value, as a cache saved again does.
    /// </summary>
    public class CircularBufferIndexer<TKey, TVal>
    {
        public CircularBufferIndexer(int capacity)
        {
            _capacity = capacity;
            _values = new Dictionary<TKey, TVal>(capacity);
            _order = new Queue<TKey>(capacity);
        }

        public TVal this[TKey key]
        {
            get { return _values[key]; }
            set
            {
                if (_values.ContainsKey(key))
                    _values[key] = value;
                else
                    Add(key, value);
            }
        }

        public void Add(TKey key, TVal value)
        {
            if (_values.ContainsKey(key))
            {
                _values[key] = value;
                return;
            }

            if (_values.Count == _capacity)
                _values.Remove(_order.Dequeue());

            _values.Add(key, value);
            _order.Enqueue(key);
        }

        public bool ContainsKey(TKey key)
        {
            return _values.ContainsKey(key);
        }

        readonly int _capacity;
        readonly Dictionary<TKey, TVal> _values;
        readonly Queue<TKey> _order;
    }
}
