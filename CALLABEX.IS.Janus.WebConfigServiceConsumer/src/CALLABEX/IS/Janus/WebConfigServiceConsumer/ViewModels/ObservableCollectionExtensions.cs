using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// Extension methods on the ObservableCollection type.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Adds a range of <typeparamref name="T"/> items to an existing collection.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="coll">The collection to which to add the items.</param>
        /// <param name="list">The list of items to add to the collection.</param>
        /// <returns>The collection to which the items were added.</returns>
        public static ObservableCollection<T> AddRange<T>(this ObservableCollection<T> coll, IEnumerable<T> list)
        {
            // Only the source list is checked; a null collection fails on the first Add, and an
            // empty list leaves the collection unchanged.
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            foreach (T t in list)
            {
                coll.Add(t);
            }
            // Returning the same collection lets calls be chained.
            return coll;
        }
    }
}
