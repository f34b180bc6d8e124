/*
 * Memoizes enum descriptions per value in a dictionary, computing each one through the
 * GetDescription extension the first time it is requested.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Globalization
{
  public class CachingEnumDescription
  {
    private readonly IDictionary<Enum,string> m_EnumValueToDescription = new Dictionary<Enum, string>();

    public string GetDescription(Enum enumValue)
    {
      string description;
      // Values of different enum types with the same number are distinct keys, because Enum
      // equality also compares the type.
      if (!m_EnumValueToDescription.TryGetValue(enumValue, out description))
      {
        description = enumValue.GetDescription();
        m_EnumValueToDescription.Add(enumValue, description);
      }
      return description;
    }
  }
}
