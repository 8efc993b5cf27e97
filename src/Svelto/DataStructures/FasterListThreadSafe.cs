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

        public T this[int index]
        {
            get { lock (_list) return _list[index]; }
        }

        public void Add(T item)
        {
            lock (_list) _list.Add(item);
        }

        public void FastClear()
        {
            lock (_list) _list.FastClear();
        }

        readonly FasterList<T> _list;
    }
}
