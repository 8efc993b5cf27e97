using System.Threading;

namespace Svelto.DataStructures
{
    /// <summary>
    /// Wraps a FasterList so several threads may use it: each call holds the lock alone.
    /// </summary>
    public class FasterListThreadSafe<T>
    {
        public FasterListThreadSafe(FasterList<T> list)
        {
            _list = list;
        }

        public int Count
        {
            get { lock (_list) return _list.Count; }
        }

        public T this[int index]
        {
            get { lock (_list) return _list[index]; }
            set { lock (_list) _list[index] = value; }
        }

        public void Add(T item)
        {
            lock (_list) _list.Add(item);
        }

        public bool Remove(T item)
        {
            lock (_list) return _list.Remove(item);
        }

        public void RemoveAt(int index)
        {
            lock (_list) _list.RemoveAt(index);
        }

        public void Clear()
        {
            lock (_list) _list.Clear();
        }

        public void FastClear()
        {
            lock (_list) _list.FastClear();
        }

        public T[] ToArray()
        {
            lock (_list) return _list.ToArray();
        }

        readonly FasterList<T> _list;
    }
}
