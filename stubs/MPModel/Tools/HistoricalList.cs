// Stand-in for the host's list of recent items (MPModel.Tools.HistoricalList<T>): the most
// recent item first, at most Capacity items.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace MPModel.Tools
{
    public class HistoricalList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public HistoricalList(int capacity)
        {
            Capacity = capacity;
        }

        public int Capacity { get; private set; }

        /// <summary>
        /// The list of the host's saved recent files, most recent first.
        /// </summary>
        public static HistoricalList<string> CreateHistoricalList(StringCollection items, int capacity)
        {
            var list = new HistoricalList<string>(capacity);
            for (int i = items.Count - 1; i >= 0; i--)
                list.AddRecentItem(items[i]);
            return list;
        }

        /// <summary>
        /// The items as the host saves them, most recent first.
        /// </summary>
        public StringCollection ToStringCollection()
        {
            var collection = new StringCollection();
            foreach (var item in _items)
                collection.Add(item.ToString());
            return collection;
        }

        /// <summary>
        /// Puts the item first, removing an older occurrence and the items past the capacity.
        /// </summary>
        public void AddRecentItem(T item)
        {
            _items.Remove(item);
            _items.Insert(0, item);
            if (_items.Count > Capacity)
                _items.RemoveRange(Capacity, _items.Count - Capacity);
        }

        public bool Remove(T item)
        {
            return _items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
