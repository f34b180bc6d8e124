using System;
using System.ComponentModel;
using System.Globalization;
using Ixvivex.Core.Utilities.Properties;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Converts the values of the enumeration <typeparamref name="T"/> to localized display texts and back.
    /// A value's text is looked up by <see cref="Localizer"/> under the key <c>EnumTypeName_ValueName</c>;
    /// without a localized text the value name is shown.
    /// </summary>
    public class LocalizableEnumConverter<T> : EnumConverter
    {
        /// <summary>Initializes a new instance of the <see cref="T:LocalizableEnumConverter" /> class.</summary>
        public LocalizableEnumConverter()
            : base(typeof(T))
        {
            if (!typeof(T).IsEnum)
            {
                throw new NotSupportedException(string.Format(Resources.LocalizableEnumConverterNotSupportedTypeFMT, typeof(T)));
            }
        }

        /// <summary>
        /// Gets or sets the function looking up a localized text by its key (e.g. <see cref="System.Resources.ResourceManager.GetString(string)"/>).
        /// </summary>
        public Func<string, string> Localizer { get; set; }

        /// <summary>Converts an enumeration value to its localized text.</summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == typeof(T))
            {
                return GetText(value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>Converts a localized text (or a value name) to its enumeration value.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                foreach (var enumValue in Enum.GetValues(typeof(T)))
                {
                    if (GetText(enumValue) == text)
                    {
                        return enumValue;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        private string GetText(object value)
        {
            var name = value.ToString();
            var text = Localizer == null ? null : Localizer(typeof(T).Name + "_" + name);

            return string.IsNullOrEmpty(text) ? name : text;
        }
    }
}
