using System;
using System.Collections;
using System.ComponentModel;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Row for one entry of a non-generic dictionary. It is named by the key, shows the value, and
    /// is read-only.
    /// </summary>
    public class DictionaryEntryDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// DictionaryEntry is a struct, so this is a copy taken when the row was built. A later
        /// replacement of the value in the dictionary does not show here.
        /// </summary>
        DictionaryEntry m_Entry;

        /// <summary>Initializes a new instance of the <see cref="T:DictionaryEntryDescriptor" /> class.</summary>
        /// <param name="entry">The entry.</param>
        public DictionaryEntryDescriptor(DictionaryEntry entry) : base(entry.Key.ToString(), new Attribute[0])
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
            get { return typeof(IDictionary); }
        }

        /// <summary>Gets the current value of the property on a component.</summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        public override object GetValue(object component)
        {
            // Shows the entry's value, whatever component is passed.
            return m_Entry.Value;
        }

        /// <summary>Gets a value indicating whether this property is read-only.</summary>
        /// <value>true if the property is read-only; otherwise, false.</value>
        public override bool IsReadOnly
        {
            // Read-only, which matches the empty SetValue and ResetValue below.
            get { return true; }
        }

        /// <summary>Gets the type of the property.</summary>
        /// <value>In a derived class, gets the <see cref="T:System.Type"/> of the property.</value>
        public override Type PropertyType
        {
            get { return m_Entry.Value?.GetInstanceType() ?? typeof(object); }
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
        }

        /// <summary>Determines a value indicating whether the value of this property needs to be persisted.</summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>true if the property should be persisted; otherwise, false.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Never persisted, so designers do not write the entry out.
            return false;
        }
    }
}
