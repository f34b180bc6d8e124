using System;
using System.Collections;
using System.ComponentModel;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Enum converter whose standard values leave out the value named "Undefined".
    /// </summary>
    internal sealed class NoUndefinedEnumConverter : EnumConverter
    {
        public NoUndefinedEnumConverter(Type enumType) : base(enumType)
        {
        }


        /// <summary>
        /// Returning true makes the grid show a drop-down list of values.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }


        // We simply change the return value to be a little closer to what we want to be.
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The remaining values are kept in the order returned by Enum.GetValues.
            ArrayList objArray = new ArrayList();
            foreach (object value in Enum.GetValues(EnumType))
            {
                if(IsValidName(value.ToString()))
                    objArray.Add(value);
            }

            return new StandardValuesCollection(objArray);
        }

        private static bool IsValidName(string name)
        {
            // The match is exact and case-sensitive, so a name such as "undefined" is still
            // listed.
            return name != "Undefined";
        }
    }
}
