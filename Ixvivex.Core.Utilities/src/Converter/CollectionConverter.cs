using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Converter for property editors. It shows an ICollection&lt;TEntry&gt; as its element count
    /// and expands it into one row per element.
    /// </summary>
    public class CollectionConverter<TEntry> : TypeConverter where TEntry : class
    {
        /// <summary>
        /// Converts the specified value to a string representation
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="destinationType">The destination type.</param>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A collection of three entries shows as "3". Null and other values go to the base
            // conversion.
            return value is ICollection<TEntry> collection ? collection.Count.ToString() : base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns whether this object supports properties, using the specified context.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get additional information about the environment from which this converter is being invoked. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <returns>
        /// true if GetProperties should be called to find the properties of this object; otherwise, false.
        /// </returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Always true, so the editor offers expansion even for values that are not
            // collections; GetProperties then returns an empty set.
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by the value parameter.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get additional information about the environment from which this converter is being invoked. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="value">An System.Object that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type System.Attribute that will be used as a filter.</param>
        /// <returns>
        /// A System.ComponentModel.PropertyDescriptorCollection with the properties that are exposed for this data type, or null if there are no properties.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Each element becomes a row named by its ToString(), so a null element throws while
            // its row is built.
            if (value is ICollection<TEntry> collection)
            {
                var props = new List<PropertyDescriptor>();

                foreach (var entry in collection)
                {
                    props.Add(new CollectionDescriptor<TEntry>(entry));
                }

                // The row set is read-only, so rows cannot be added or removed through it. Rows
                // follow the collection's enumeration order.
                return new PropertyDescriptorCollection(props.ToArray(), true);
            }

            return PropertyDescriptorCollection.Empty;
        }

        /// <summary>
        /// Returns whether changing a value on this object should require a call to the CreateInstance method to create a new value, using the specified context.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get additional information about the environment from which this converter is being invoked. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <returns>
        /// true if changing a property on this object requires a call to CreateInstance to create a new value; otherwise, false.
        /// </returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Tells the editor that changing a row should go through CreateInstance to build a new
            // value.
            return true;
        }
    }
}
