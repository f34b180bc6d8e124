/*
 * Undo/redo entry for one Add or Remove applied to an Iesi set. The action keeps the value, the
 * kind of change and the set. Undo applies the opposite operation and Redo repeats the original
 * one, so Redo after Undo brings the set back to its state after the change.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// The two set operations an UndoRedoSetAction can record and invert.
    /// </summary>
    public enum SetModification
    {
        Add,
        Remove
    }

    public class UndoRedoSetAction
        : IUndoRedoAction
    {
        #region Private Fields

        private readonly object m_Value;
        private readonly SetModification m_SetModification;
        private readonly Iesi.Collections.ISet m_Set;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// The set is required. The value may be null and is stored as given.
        /// </summary>
        public UndoRedoSetAction(object value, SetModification setModification, Iesi.Collections.ISet set)
        {
            if (set == null)
            {
                throw new ArgumentNullException("set");
            }
            m_Value = value;
            m_SetModification = setModification;
            m_Set = set;
        }

        #endregion

        #region IUndoRedoAction

        public void Undo()
        {
            switch (m_SetModification)
            {
                case SetModification.Add:
                    m_Set.Remove(m_Value);
                    break;
                case SetModification.Remove:
                    m_Set.Add(m_Value);
                    break;
                default:
                    // Reachable only for a SetModification value outside Add and Remove, for
                    // example one cast from an integer.
                    throw new InvalidOperationException("Detected invalid SetModification type.");
            }
        }

        public void Redo()
        {
            switch (m_SetModification)
            {
                case SetModification.Add:
                    m_Set.Add(m_Value);
                    break;
                case SetModification.Remove:
                    m_Set.Remove(m_Value);
                    break;
                default:
                    throw new InvalidOperationException("Detected invalid SetModification type.");
            }
        }

        public IEnumerable<ISyncable> Syncable
        {
            // A set action lists no syncable objects, so an empty array is returned.
            get { return new ISyncable[] {}; }
        }

        /// <summary>
        /// True when filterObject equals the stored value under object.Equals, which also treats
        /// two nulls as equal.
        /// </summary>
        public bool Matches(object filterObject)
        {
            return object.Equals(filterObject, m_Value) ||
                object.Equals(filterObject, m_Value);
        }

        public override string ToString()
        {
            // Example: removing an object whose ToString is Order P42 prints Set operation: Remove
            // [Order P42].
            return string.Format("Set operation: {0} [{1}]", m_SetModification, m_Value);
        }

        #endregion
    }
}
