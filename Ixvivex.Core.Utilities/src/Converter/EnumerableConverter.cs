using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Like CollectionConverter, but for any IEnumerable&lt;TEntry&gt;. Such a sequence has no
    /// Count, so getting the display text takes a full pass.
    /// </summary>
    public class EnumerableConverter<TEntry> : TypeConverter where TEntry : class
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
            // The sequence is walked to its end to count it, e.g. four items give "4". A lazily
            // built sequence runs again here and again in GetProperties.
            if (value is IEnumerable<TEntry> collection)
            {
                var counter = 0;
                var iter = collection.GetEnumerator();
                while (iter.MoveNext())
                {
                    counter++;
                }

                return counter.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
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
            // Always true; values that do not match expand to an empty set.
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
            if (value is IEnumerable<TEntry> collection)
            {
                var props = new List<PropertyDescriptor>();

                // Elements become CollectionDescriptor rows named by ToString(), so a null element
                // throws while its row is built.
                foreach (var entry in collection)
                {
                    props.Add(new CollectionDescriptor<TEntry>(entry));
                }

                // The row set is read-only and follows the sequence's enumeration order.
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
