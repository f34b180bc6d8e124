/*
 * WPF value converter that negates a boolean in both directions. A null or non-boolean value
 * throws on the unboxing cast instead of being passed through.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vellalia.eSankey.Calculation.UI
{
    [ValueConversion(typeof (bool), typeof (bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }
    }
}
