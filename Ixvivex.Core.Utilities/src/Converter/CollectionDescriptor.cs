using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Describes one collection element as a property. It holds the element itself and ignores the
    /// component the editor passes in.
    /// </summary>
    public class CollectionDescriptor<TEntry> : PropertyDescriptor where TEntry : class
    {
        /// <summary>
        /// SetValue replaces this, but the row name stays the text taken from the first element's
        /// ToString().
        /// </summary>
        TEntry m_Entry;

        /// <summary>Initializes a new instance of the <see cref="T:CollectionDescriptor" /> class.</summary>
        /// <param name="entry">The entry.</param>
        public CollectionDescriptor(TEntry entry) : base(entry.ToString(), new Attribute[0])
        {
            m_Entry = entry;
        }

        /// <summary>Returns whether resetting an object changes its value</summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>true if resetting the component changes its value; otherwise, false.</returns>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>Gets the type of the component this property is bound to.</summary>
        /// <value>In a derived class, gets the type of the component this property is bound to.</value>
        public override Type ComponentType
        {
            get { return typeof(ICollection<TEntry>); }
        }

        /// <summary>Gets the current value of the property on a component.</summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>
        /// The value of a property for a given component.
        /// </returns>
        public override object GetValue(object component)
        {
            // Returns the held element, whatever component is passed.
            return m_Entry;
        }

        /// <summary>Gets a value indicating whether this property is read-only.</summary>
        /// <value>true if the property is read-only; otherwise, false.</value>
        public override bool IsReadOnly
        {
            // Editable, but SetValue only swaps the held reference; the collection itself is not
            // changed.
            get { return false; }
        }

        /// <summary>Gets the type of the property.</summary>
        /// <value>In a derived class, gets the <see cref="T:System.Type" /> of the property.</value>
        public override Type PropertyType
        {
            get { return m_Entry.GetInstanceType(); }
        }

        /// <summary>When overridden in a derived class, resets the value for this property of the component to the default value.</summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>When overridden in a derived class, sets the value of the component to a different value.</summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            // A value that is not a TEntry becomes null through the as cast.
            m_Entry = value as TEntry;
        }

        /// <summary>Determines a value indicating whether the value of this property needs to be persisted.</summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>true if the property should be persisted; otherwise, false.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Never persisted, so designers do not write the element out.
            return false;
        }
    }
}
