/*
 * Saves a sorted list as the mementos of its items and rebuilds a list from them. SetState
 * collects each item's memento in list order. GetState clears the target list, then for each
 * stored memento it creates a new item, hands it that memento and adds it.
 */
using System;
using System.Collections.Generic;
using Vellalia.Common.Core.Collections;
using Vellalia.Common.Core.Memento;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Meementosupport for SortableMementoList class.
    /// </summary>
    /// <typeparam name="T">The type of the items in the list.</typeparam>
    internal class SortableMementoListMemento<T> : MementoBase
        where T : IComparable, IMementoSupporter
    {
        private readonly List<IMemento> m_ItemMementos = new List<IMemento>();

        public SortableMementoListMemento()
        {}

        public SortableMementoListMemento(SortedBindingList<T> advancedList)
        {
            SetState(advancedList);
        }

        public void SetState(SortedBindingList<T> advancedList)
        {
            // A null list leaves the mementos stored earlier unchanged.
            if (advancedList != null)
            {
                m_ItemMementos.Clear();

                foreach (T item in advancedList)
                {
                    m_ItemMementos.Add(item.Memento);
                }
            }
        }

        public void GetState(SortableMementoList<T> advancedList)
        {
            advancedList.Clear();

            foreach (IMemento memento in m_ItemMementos)
            {
                // The list's factory delegate is used when set, so items then need no
                // parameterless constructor; without it, Activator requires one.
                T item = advancedList.CreateChildInstance != null ? advancedList.CreateChildInstance() : Activator.CreateInstance<T>();
                item.Memento = memento; 
                advancedList.Add(item);
            }
        }

        public override Type SavedType
        {
            get { return typeof (SortedBindingList<T>); }
        }
    }
}
