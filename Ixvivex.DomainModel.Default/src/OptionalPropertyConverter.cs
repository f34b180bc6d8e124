/*
 * A type converter that shows a null value as the Messages.ConvertToNullValue text when converting
 * to string, and leaves every other conversion to TypeConverter.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.DomainModel.Default
{
    public sealed class OptionalPropertyConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if(destinationType == typeof(string) && value == null)
            {
                return Messages.ConvertToNullValue;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
