/*
 * Carries a single item of any type to event handlers; the item is fixed at construction and
 * exposed read-only through Item.
 */
#region Using Directives

using System;

#endregion

namespace Ixvivex.Core.Runtime
{    
    public sealed class NotifyEventArgs<T> : EventArgs
    {
        private readonly T m_Item;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NotifyEventArgs(T item)
        {            
            m_Item = item;
        }                

        #region Public Members
        public T Item { get { return m_Item; } }
        #endregion
    }
}
