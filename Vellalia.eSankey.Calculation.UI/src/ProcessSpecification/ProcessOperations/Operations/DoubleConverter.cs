/*
 * Lets WPF bindings edit an optional number as text. A nullable double is shown as a string in the
 * current culture, and the user's text is parsed back with the same culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
    [ValueConversion(typeof(double?), typeof(string))]
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns UnsetValue, so the binding shows its fallback value instead of
            // text.
            if (value == null)
                return DependencyProperty.UnsetValue;

            return ((double)value).ToString(CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Input that is not a string, or does not parse as a float, yields null.
            if (double.TryParse(value as string, NumberStyles.Float, CultureInfo.CurrentCulture, out var d))
                return d;

            return null;
        }
    }
}
