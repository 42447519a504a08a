// Stand-in for the host's collection and cast extensions (MPModel.Tools.ExtensionMethods).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MPModel.Tools.ExtensionMethods
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// The object as a T, or T's default when it is not one.
        /// </summary>
        public static T Cast<T>(this object value)
        {
            return value is T ? (T)value : default(T);
        }
    }
}
