/*
 * Packs two bound values into a Tuple<Window, bool> for a command parameter. The casts throw
 * unless values holds a Window and then a bool, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vellalia.eSankey.Calculation.UI.Advanced.Wpf
{
  public class CloseWindowCommandParameterValueConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      return new Tuple<Window, bool>((Window) values[0], (bool) values[1]);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
