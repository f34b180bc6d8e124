using System;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// String converter that shows a null value as the text "null", where the base converter gives
    /// an empty string, so the two can be told apart.
    /// </summary>
    public class NullAwareStringConverter : StringConverter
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
            if (value == null)
                return "null";

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
