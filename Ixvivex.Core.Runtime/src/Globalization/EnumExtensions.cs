/*
 * Extension that reads the DescriptionAttribute on the enum field named by the value, falling back
 * to the value's ToString name when the field has none.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Globalization
{
  public static class EnumExtensions
  {
    public static string GetDescription(this Enum enumValue)
    {
      var attributes = (DescriptionAttribute[]) enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
      return attributes != null && attributes.Length > 0 ? attributes[0].Description : enumValue.ToString();
    }
  }
}
