using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Gives drop-down properties a combo box filled from the owning bag's DropDownItems.
    /// </summary>
    public class DropDownConverter : TypeConverter
    {
        /// <summary>
        /// Activate Standard Combo Box Style
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Exclusivity is not overridden, so the base answer (false) lets the user type text as
            // well; ConvertFrom maps that text onto the list.
            return true;
        }

        /// <summary>
        /// Fill Combo Box with values
        /// </summary>
        /// <param name="context">calling object</param>
        /// <returns>values for Combo box</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> items = GetDropDownItems(context);
            if (items == null) 
            {
                // Instances other than CustomClass get an empty list, not null.
                items = new List<string>(); 
            }
            return new StandardValuesCollection(items);
        }

        /// <summary>
        /// get the drop down items from source object 
        /// </summary>
        /// <param name="context">calling object</param>
        /// <returns>values from source object</returns>
        private List<string> GetDropDownItems(ITypeDescriptorContext context)
        {
            List<string> items = null;
            if (context != null && context.Instance != null && context.Instance is CustomClass)
            {
                CustomClass customClass = context.Instance as CustomClass;
                items = customClass.DropDownItems;
            }
            return items;
        }

        /// <summary>
        /// Permit conversion from string (no matter what value we have in source object!).
        /// </summary>
        /// <param name="context">own context</param>
        /// <param name="sourceType">what source type do we want to convert from</param>
        /// <returns>always true for conversion from string type</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
        {
            if (sourceType == typeof(string))
            {
                // Any string is accepted here; ConvertFrom decides what it becomes.
                return true; // support conversion only from string type
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Conversion from string. Only accept value from list of drop down.
        /// </summary>
        /// <param name="context">own context</param>
        /// <param name="culture">own culture</param>
        /// <param name="value">conversion string</param>
        /// <returns>string value from list of drop down or the first item in list or (if list of drop down empty) the rubbish string passed in</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            List<string> items = GetDropDownItems(context);
            if (value is string && items != null) 
            {
                foreach (string s in items)
                {
                    // if the string corresponds to one of the values of the list of drop down - 
                    // convert the string to a value of this list.
                    if (s == ((string)value))
                    {
                        return s;
                    }
                }
                // in case of error - try to convert to something sensefull - the first item of the list
                if (items.Count > 0)
                {
                    return items[0];
                }
            }
            // A string with a null or empty list is kept as typed; non-strings go to the base
            // converter.
            if (value is string)
            {
                return value;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
