using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// This class is here to enable us to add normal property setter ( like for example set { m_X = value; }) 
    /// into the <see cref="IUndoRedoManager"/> and to support undo and redo functionality.
    /// </summary>
    /// <typeparam name="T">Type of the property on which we need undo redo support.</typeparam>
    [DebuggerDisplay("Owner:{m_PropertySetter.Target}; OldValue:{m_OldValue}; NewValue:{m_NewValue}; Syncable:{m_Syncable}")]
    public class UndoRedoPropertyAction<T> : IUndoRedoAction
    {
        /// <summary>
        /// The values are captured once; Undo and Redo always reapply these exact values through
        /// the same setter.
        /// </summary>
        readonly T m_OldValue;
        readonly T m_NewValue;
        readonly Action<T> m_PropertySetter;
        IEnumerable<ISyncable> m_Syncable;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoPropertyAction{T}"/> class.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertySetter">The method for setting the property.</param>
        public UndoRedoPropertyAction(T oldValue, T newValue, Action<T> propertySetter)
        {
            if (propertySetter == null)
            {
                throw new ArgumentNullException("propertySetter");
            }
            m_OldValue = oldValue;
            m_NewValue = newValue;
            m_PropertySetter = propertySetter;
            // Defaults to an empty sequence so Syncable never has to handle null.
            m_Syncable = new ISyncable[] { };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoPropertyAction{T}"/> class.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertySetter">The property setter.</param>
        /// <param name="syncable">The syncable.</param>
        public UndoRedoPropertyAction(T oldValue, T newValue, Action<T> propertySetter, ISyncable syncable)
            : this(oldValue, newValue, propertySetter)
        {
            if (syncable == null)
            {
                throw new ArgumentNullException("syncable");
            }

            m_Syncable = new[] { syncable };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoPropertyAction{T}"/> class.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertySetter">The property setter.</param>
        /// <param name="syncable">The syncable.</param>
        public UndoRedoPropertyAction(T oldValue, T newValue, Action<T> propertySetter, IEnumerable<ISyncable> syncable)
            : this(oldValue, newValue, propertySetter)
        {
            if (syncable == null)
            {
                throw new ArgumentNullException("syncable");
            }

            // The enumerable is stored as given, not copied, and is replaced by a filtered version
            // on the first Syncable read.
            m_Syncable = syncable;
        }

        /// <summary>
        /// Undoes this action.
        /// </summary>
        public void Undo()
        {
            m_PropertySetter(m_OldValue);
        }

        /// <summary>
        /// Redoes this action.
        /// </summary>
        public void Redo()
        {
            m_PropertySetter(m_NewValue);
        }

        /// <summary>
        /// Gets or sets the match object.
        /// </summary>
        /// <value>The match object.</value>
        public object MatchObject { get; set; }

        /// <summary>
        /// Matcheses the specified object.
        /// </summary>
        /// <param name="filterObject">The object.</param>
        /// <returns>
        /// <see langword="true"/> if this action matches the specified object for the removal; otherwise, <see langword="false"/>.
        /// </returns>
        public bool Matches(object filterObject)
        {
            // Matches when the filter is the setter's owner, either stored value or MatchObject,
            // so removing an object drops every action that refers to it; the null checks keep a
            // null value from matching a null filter.
            return Equals(m_PropertySetter.Target, filterObject) ||
                (m_OldValue != null && Equals(m_OldValue, filterObject)) ||
                (m_NewValue != null && Equals(m_NewValue, filterObject)) ||
                Equals(MatchObject, filterObject);
        }

        /// <summary>
        /// Gets the syncable.
        /// </summary>
        /// <value>The syncable.</value>
        public IEnumerable<ISyncable> Syncable
        {
            // Each read stores the filtered result back, so disposed syncables are dropped from
            // the field as well as from the result.
            get { return m_Syncable= m_Syncable.RemoveDisposedElements(); }
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0} ([{1}] [{2}])", m_PropertySetter.Target, m_OldValue, m_NewValue);
        }
    }
}
