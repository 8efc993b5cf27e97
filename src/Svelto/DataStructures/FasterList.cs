/*
 * Keeps items in a growable array that is never shorter than four slots and doubles when full,
 * with _count marking how many slots are live. Every indexed read and write checks against _count
 * rather than the array length. Removals clear the slot they vacate, so only Resize and FastClear
 * leave old items beyond the count. AddRange from another FasterList copies its array in one
 * block. The struct enumerator captures the array and count when it is created, so it sees neither
 * items added afterwards nor a new array made by growing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    /// <summary>
    /// A list over an array it lets its users reach: ToArrayFast hands out the array itself, and
    /// the enumerator is a struct, so walking it allocates nothing.
    /// </summary>
    public class FasterList<T> : IList<T>, IReadOnlyList<T>
    {
        /// <summary>
        /// Smallest array ever allocated, so doubling in AllocateMore always grows a non-empty
        /// array.
        /// </summary>
        const int MIN_SIZE = 4;

        public FasterList()
        {
            _buffer = new T[MIN_SIZE];
        }

        public FasterList(int initialSize)
        {
            _buffer = new T[Math.Max(initialSize, MIN_SIZE)];
        }

        public FasterList(T[] collection)
        {
            _buffer = new T[Math.Max(collection.Length, MIN_SIZE)];
            // Copies the items, so later writes to collection don't reach the list.
            Array.Copy(collection, _buffer, collection.Length);
            _count = collection.Length;
        }

        public FasterList(IEnumerable<T> collection) : this()
        {
            AddRange(collection);
        }

        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get
            {
                // Casting to uint turns a negative index into a huge one, so one compare rejects
                // both -1 and anything at or past Count.
                if ((uint)index >= (uint)_count)
                    throw new ArgumentOutOfRangeException("index");

                return _buffer[index];
            }
            set
            {
                if ((uint)index >= (uint)_count)
                    throw new ArgumentOutOfRangeException("index");

                _buffer[index] = value;
            }
        }

        public void Add(T item)
        {
            // Grows only when full: with 4 items in a 4-slot array, the fifth Add makes the array
            // 8 long.
            if (_count == _buffer.Length)
                AllocateMore();

            _buffer[_count++] = item;
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        public void AddRange(T[] items)
        {
            AddRange(items, items.Length);
        }

        public void AddRange(T[] items, int count)
        {
            // Example: 3 items in a 4-slot array plus 10 more needs 13 slots, and AllocateMore
            // picks max(8, 13) = 13.
            if (_count + count > _buffer.Length)
                AllocateMore(_count + count);

            Array.Copy(items, 0, _buffer, _count, count);
            _count += count;
        }

        public void AddRange(FasterList<T> items)
        {
            // Reads the other list's array directly, taking only its first _count slots.
            AddRange(items._buffer, items._count);
        }

        public void Insert(int index, T item)
        {
            // index may equal Count, which appends at the end.
            if ((uint)index > (uint)_count)
                throw new ArgumentOutOfRangeException("index");

            if (_count == _buffer.Length)
                AllocateMore();

            // Array.Copy handles the overlap, shifting items from index to Count-1 right by one
            // before the new item is written.
            Array.Copy(_buffer, index, _buffer, index + 1, _count - index);
            _buffer[index] = item;
            _count++;
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);

            if (index == -1)
                return false;

            RemoveAt(index);

            return true;
        }

        public void RemoveAt(int index)
        {
            if ((uint)index >= (uint)_count)
                throw new ArgumentOutOfRangeException("index");

            _count--;
            if (index < _count)
                Array.Copy(_buffer, index + 1, _buffer, index, _count - index);

            // Clearing the freed last slot drops the list's reference to the removed item.
            _buffer[_count] = default(T);
        }

        /// <summary>
        /// Moves the last item into the hole, so the order is not kept; true when an item moved.
        /// </summary>
        public bool UnorderedRemoveAt(int index)
        {
            if ((uint)index >= (uint)_count)
                throw new ArgumentOutOfRangeException("index");

            _count--;
            // Removing index 1 from [a, b, c] moves c into slot 1, gives [a, c] and returns true.
            // Removing the last index moves nothing and returns false.
            bool moved = index < _count;
            if (moved)
                _buffer[index] = _buffer[_count];

            _buffer[_count] = default(T);

            return moved;
        }

        public bool UnorderedRemove(T item)
        {
            int index = IndexOf(item);

            if (index == -1)
                return false;

            UnorderedRemoveAt(index);

            return true;
        }

        public void Clear()
        {
            // Clears the whole array, not just the live range, so items that FastClear or Resize
            // left past the count are cleared too.
            Array.Clear(_buffer, 0, _buffer.Length);
            _count = 0;
        }

        /// <summary>
        /// Sets the count; items past the old end keep what the array holds there.
        /// </summary>
        public void Resize(int newSize)
        {
            // Growing past the array copies the live items. Shrinking only lowers the count and
            // leaves the old items in the array.
            if (newSize > _buffer.Length)
                AllocateMore(newSize);

            _count = newSize;
        }

        /// <summary>
        /// Forgets the items without clearing the array.
        /// </summary>
        public void FastClear()
        {
            _count = 0;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        public int IndexOf(T item)
        {
            // Searches only the live range with the default equality comparer, so stale slots are
            // never matched.
            return Array.IndexOf(_buffer, item, 0, _count);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copies only the live items, so the target needs room for Count items from arrayIndex
            // onward.
            Array.Copy(_buffer, 0, array, arrayIndex, _count);
        }

        public T[] ToArray()
        {
            T[] destination = new T[_count];
            Array.Copy(_buffer, destination, _count);

            return destination;
        }

        /// <summary>
        /// The list's own array, longer than Count once the list has grown.
        /// </summary>
        public T[] ToArrayFast()
        {
            return _buffer;
        }

        public T[] ToArrayFast(out int count)
        {
            count = _count;

            return _buffer;
        }

        public void Sort(IComparer<T> comparer)
        {
            // Sorts only the live range and leaves the slots past Count untouched.
            Array.Sort(_buffer, 0, _count, comparer);
        }

        public FasterReadOnlyList<T> AsReadOnly()
        {
            return new FasterReadOnlyList<T>(this);
        }

        public FasterListEnumerator<T> GetEnumerator()
        {
            return new FasterListEnumerator<T>(_buffer, _count);
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void AllocateMore()
        {
            AllocateMore(_buffer.Length * 2);
        }

        void AllocateMore(int size)
        {
            // Takes at least double the current length, so bulk adds still leave spare room.
            int newSize = Math.Max(_buffer.Length * 2, size);
            T[] newBuffer = new T[newSize];
            Array.Copy(_buffer, newBuffer, _count);
            _buffer = newBuffer;
        }

        T[] _buffer;
        int _count;
    }

    public struct FasterListEnumerator<T> : IEnumerator<T>
    {
        public FasterListEnumerator(T[] buffer, int size)
        {
            _buffer = buffer;
            _size = size;
            _index = -1;
        }

        public T Current
        {
            get { return _buffer[_index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Stops at the count captured at creation, even if the list has changed since.
            return ++_index < _size;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
        }

        readonly T[] _buffer;
        readonly int _size;
        int _index;
    }
}
