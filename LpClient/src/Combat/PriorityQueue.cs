using System;
using System.Collections.Generic;

namespace Combat
{
    /// <summary>
    /// Keeps its items sorted, smallest first by CompareTo. Items that compare equal leave in the
    /// order they were added, so the path search gives the same result on every run.
    /// </summary>
    public class PriorityQueue<T> where T : IComparable<T>
    {
        private readonly List<T> _list = new List<T>();

        public List<T> List
        {
            get { return _list; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public void Add(T item)
        {
            // Upper bound: after every item that is not greater than the new one.
            int low = 0;
            int high = _list.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (_list[middle].CompareTo(item) <= 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            _list.Insert(low, item);
        }

        /// <summary>
        /// Removes and returns the smallest item.
        /// </summary>
        public T Next()
        {
            T item = _list[0];
            _list.RemoveAt(0);
            return item;
        }
    }
}
