using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Row for one pair of a generic dictionary. It is read-only and never persisted.
    /// </summary>
    public class KeyValuePairDescriptor<TKey, TValue> : PropertyDescriptor
    {
        /// <summary>
        /// KeyValuePair is a struct, so this is a copy taken when the row was built; later changes
        /// to the dictionary do not show.
        /// </summary>
        KeyValuePair<TKey, TValue> m_Pair;

        /// <summary>Initializes a new instance of the <see cref="T:KeyValuePairDescriptor" /> class.</summary>
        /// <param name="pair">The pair.</param>
        public KeyValuePairDescriptor(KeyValuePair<TKey, TValue> pair) : base(pair.Key.ToString(), new Attribute[0])
        {
            m_Pair = pair;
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
            get { return typeof(IDictionary<TKey, TValue>); }
        }

        /// <summary>Gets the current value of the property on a component.</summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        public override object GetValue(object component)
        {
            // Returns the whole pair, boxed, rather than only its key or value.
            return m_Pair;
        }

        /// <summary>Gets a value indicating whether this property is read-only.</summary>
        /// <value>true if the property is read-only; otherwise, false.</value>
        public override bool IsReadOnly
        {
            // Read-only, so SetValue and ResetValue do nothing.
            get { return true; }
        }

        /// <summary>Gets the type of the property.</summary>
        /// <value>In a derived class, gets the <see cref="T:System.Type"/> of the property.</value>
        public override Type PropertyType
        {
            // Always KeyValuePair<TKey, TValue>, matching the pair that GetValue returns.
            get { return m_Pair.GetType(); }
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
            return false;
        }
    }
}
