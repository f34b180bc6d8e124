using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Non-generic converter for any IDictionary. The value shows as its entry count and expands
    /// into one row per entry.
    /// </summary>
    public class DictionaryConverter : TypeConverter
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
            // A table of five entries shows as "5". Null and values that are not dictionaries go
            // to the base conversion.
            return value is IDictionary dict ? dict.Count.ToString() : base.ConvertTo(context, culture, value, destinationType);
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
            // Always true, even for values that are not dictionaries; GetProperties then returns
            // an empty set.
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by the value parameter.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get additional information about the environment from which this converter is being invoked. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="value">An System.Collections.IDictionary that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type System.Attribute that will be used as a filter.</param>
        /// <returns>
        /// A System.ComponentModel.PropertyDescriptorCollection with the properties that are exposed for this data type, or null if there are no properties.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (value is IDictionary dict)
            {
                var props = new List<PropertyDescriptor>();

                // Enumerating an IDictionary yields DictionaryEntry items, and the explicit loop
                // type casts each one.
                foreach (DictionaryEntry entry in dict)
                {
                    // Row names come from the keys' ToString(), so two keys with the same text
                    // give two rows with the same name.
                    props.Add(new DictionaryEntryDescriptor(entry));
                }

                // The row set is read-only and follows the dictionary's enumeration order.
                return new PropertyDescriptorCollection(props.ToArray(), true);
            }

            return PropertyDescriptorCollection.Empty;
        }
    }

    /// <summary>
    /// Generic version for IDictionary&lt;TKey, TValue&gt;. It builds KeyValuePairDescriptor rows
    /// instead of DictionaryEntryDescriptor rows.
    /// </summary>
    public class DictionaryConverter<TKey, TValue> : TypeConverter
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
            // Values holds one item per entry, so two entries show as "2".
            return value is IDictionary<TKey, TValue> dict ? dict.Values.Count.ToString() : base.ConvertTo(context, culture, value, destinationType);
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
        /// Returns a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get additional information about the environment from which this converter is being invoked. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="value">An System.Collections.Generic.IDictionary`2 that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type System.Attribute that will be used as a filter.</param>
        /// <returns>
        /// A System.ComponentModel.PropertyDescriptorCollection with the properties that are exposed for this data type, or null if there are no properties.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // IDictionary<TKey, TValue> is not variant, so a dictionary declared with other type
            // arguments does not match.
            if (value is IDictionary<TKey, TValue> dict)
            {
                var props = new List<PropertyDescriptor>();

                foreach (var entry in dict)
                {
                    // Each pair is a struct passed by value, so a row holds the key and value as
                    // they were when it was built.
                    props.Add(new KeyValuePairDescriptor<TKey, TValue>(entry));
                }
                
                return new PropertyDescriptorCollection(props.ToArray(), true);
            }

            return PropertyDescriptorCollection.Empty;
        }
    }
}
