/*
 * Binding converter that maps an enum value to a radio button's checked state. A button is checked
 * when the bound value's text matches its converter parameter, ignoring case. Converting back
 * turns a checked button into the enum member named by its parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    public class SpecificationDirectionToRadioGroupEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            var source = value.ToString();
            var paramStr = parameter.ToString();
            return String.Equals(source, paramStr, StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }
            // An unchecked button yields null instead of a member. Unlike Convert, Enum.Parse here
            // is case-sensitive, so the parameter must spell the member exactly, or the parse
            // throws.
            var checkValue = (bool) value;
            var paramStr = parameter.ToString();
            if (checkValue)
            {
                return Enum.Parse(targetType, paramStr);
            }
            return null;
        }
    }
}
