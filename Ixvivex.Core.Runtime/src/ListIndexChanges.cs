#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A class that stores the old index and the new index of changed lists.
    /// </summary>
    public class ListIndexChanges<T>
    {                
        #region Public Contructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="originList">The origin list.</param>
        /// <exception cref="System.ArgumentNullException">If originList is <code>null</code></exception>
        public ListIndexChanges(IEnumerable<T> originList)
        {            
            if (originList == null)
            {
                throw new ArgumentNullException("originList");
            }

            // Holds one entry per origin item, in the same order. Its length never changes after
            // construction.
            m_IndexChanges = new List<ListItemSet<T>>();

            // Both OldItem and NewItem start as the same item, so an entry whose items differ
            // marks a position that changed.
            StoreOriginIndexes(originList);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Enumerates originList exactly once, so a lazy sequence is evaluated only at this point.
        /// </summary>
        private void StoreOriginIndexes(IEnumerable<T> originList)
        {            
            foreach (T item in originList)
            {
                var listItemSet = new ListItemSet<T>
                                      {
                                          NewItem = item,
                                          OldItem = item
                                      };                
                m_IndexChanges.Add(listItemSet);
            }            
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the changed indexes in the list.
        /// </summary>
        /// <param name="changedList">The changed list.</param>
        /// <exception cref="System.ArgumentNullException">If changedList is null.</exception>
        /// <exception cref="System.ArgumentException">If list items count differs from origin list items count.</exception>
        public void StoreIndexChanges(IList<T> changedList)
        {
            if (changedList == null)
            {
                throw new ArgumentNullException("changedList");
            }

            // Only lists of the same length are accepted, because entries are matched by position.
            // For example, an origin of 3 items rejects a list of 4.
            if (changedList.Count != m_IndexChanges.Count)
            {
                throw new ArgumentException("List item count differs from origin list item count", "changedList");
            }

            // Overwrites only NewItem. OldItem keeps the original item, so repeated calls always
            // compare against the origin list.
            StoreIndexes(changedList);
        }        
        #endregion

        /// <summary>
        /// A class that wraps the item.
        /// </summary>
        /// <typeparam name="TItem">The wrapped item. </typeparam>
        public class ListItemSet<TItem>
        {
            #region Public Members

            /// <summary>
            /// The old item.
            /// </summary>
            public TItem OldItem;

            /// <summary>
            /// The new item.
            /// </summary>
            public TItem NewItem;

            #endregion

            #region Overrides

            /// <summary>
            /// ToString override.
            /// </summary>
            /// <returns>The string representation.</returns>
            public override string ToString()
            {
                return string.Format("OldItem: '{0}', NewItem: '{1}'", OldItem, NewItem);
            }
            #endregion
        }

        /// <summary>
        /// Entry i pairs the item that was at position i in the origin list with the item now at
        /// position i.
        /// </summary>
        private readonly List<ListItemSet<T>> m_IndexChanges;

        #region Properties

        /// <summary>
        /// The changed items count.
        /// </summary>
        public int Count
        {
            get { return m_IndexChanges.Count; }
        }

        /// <summary>
        /// Returns the item on the given index.
        /// </summary>
        /// <param name="index">The index of the requested item.</param>
        /// <returns>The item.</returns>
        public ListItemSet<T> this[int index]
        {
            get { return m_IndexChanges[index]; }
        }
        #endregion
        
        /// <summary>
        /// Matches items by position, not by identity. Equal or duplicate items are never searched
        /// for.
        /// </summary>
        private void StoreIndexes(IList<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                m_IndexChanges[i].NewItem = list[i];
            }
        }
    }
}                             
