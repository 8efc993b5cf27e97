/*
 * Gives read-only views of a FasterList that read through to the list itself, so changes made to
 * the list later show in the view. FasterReadOnlyListCast keeps the list's items typed as T and
 * hands each out as U by casting it on read. Its enumerator, FasterListEnumeratorCast, walks the
 * list by index with the same cast. Foreach on the struct type uses the public GetEnumerator,
 * while calls through the interfaces box the enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    /// <summary>
    /// A read-only view of a FasterList: it sees the list's later changes.
    /// </summary>
    public struct FasterReadOnlyList<T> : IReadOnlyList<T>
    {
        public FasterReadOnlyList(FasterList<T> list)
        {
            _list = list;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public T this[int index]
        {
            get { return _list[index]; }
        }

        public FasterListEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly FasterList<T> _list;
    }

    /// <summary>
    /// A read-only view of a FasterList of T whose items are read as U: the nodes database keeps
    /// INode lists and hands them out as the node type asked for.
    /// </summary>
    public struct FasterReadOnlyListCast<T, U> : IReadOnlyList<U> where U : T
    {
        public FasterReadOnlyListCast(FasterList<T> list)
        {
            _list = list;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public U this[int index]
        {
            // The cast throws if an item is not a U; the constraint U : T only lets the cast
            // compile.
            get { return (U)_list[index]; }
        }

        public FasterListEnumeratorCast<U, T> GetEnumerator()
        {
            return new FasterListEnumeratorCast<U, T>(_list);
        }

        IEnumerator<U> IEnumerable<U>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly FasterList<T> _list;
    }

    /// <summary>
    /// The type parameters are swapped from FasterReadOnlyListCast: T is the type read out and U
    /// the type stored, so FasterReadOnlyListCast&lt;INode, X&gt; builds
    /// FasterListEnumeratorCast&lt;X, INode&gt;.
    /// </summary>
    public struct FasterListEnumeratorCast<T, U> : IEnumerator<T> where T : U
    {
        public FasterListEnumeratorCast(FasterList<U> list)
        {
            _list = list;
            // Starts before the first item, so the first MoveNext lands on index 0.
            _index = -1;
        }

        public T Current
        {
            get { return (T)_list[_index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Count is read on each step, so items added to the list during the walk are visited
            // too.
            return ++_index < _list.Count;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
        }

        readonly FasterList<U> _list;
        int _index;
    }
}
