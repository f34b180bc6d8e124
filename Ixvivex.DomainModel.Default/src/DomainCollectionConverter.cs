/*
 * Type converter for property grids: shows a collection as a one-line summary with a pluralized
 * element type name, and expands it into one read-only entry per element.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Default
{
    public sealed class DomainCollectionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only string conversion of a non-null enumerable is customized; everything else goes
            // to the base converter.
            if (destinationType == typeof(string) && value != null)
            {
                var enumerable = value as IEnumerable;
                if (enumerable != null)
                {
                    var collectionType = value.GetType();
                    // For a generic type the first type argument names the elements. Example:
                    // DomainCollection<Category> gives "Domain Collection of Categories".
                    if (collectionType.IsGenericType)
                    {
                        string typeName = GetLocalizablePluralDomainTypeName(collectionType.GetGenericArguments()[0]);

                        return string.Format("Domain Collection of {0}", typeName);
                    }

                    // For a non-generic collection the first element's instance type is used; an
                    // empty one yields the fixed text below.
                    var enumerator = enumerable.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        string typeName = GetLocalizablePluralDomainTypeName(enumerator.Current.GetInstanceType());

                        return string.Format("Domain Collection of {0}", typeName);
                    }

                    return "Empty Domain Collection";
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Replaces a final "y" with "ie", appends "s", and then strips a leading "I" from
        /// interface names. Example: the interface ICategory becomes "ICategorie", then
        /// "ICategories", then "Categories".
        /// </summary>
        private static string GetLocalizablePluralDomainTypeName(Type type)
        {
            string result = type.Name;

            if (result.EndsWith("y"))
            {
                result = result.Remove(result.Length - 1, 1);
                result += "ie";
            }

            result += "s";

            if (type.IsInterface && result.StartsWith("I", StringComparison.InvariantCulture))
            {
                result = result.Remove(0, 1);
            }

            return result;
        }

        /// <summary>
        /// Each element becomes a DomainObjectDescriptor, so the grid lists one expandable row per
        /// item.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var enumerable = value as IEnumerable;

            if (enumerable != null)
            {
                var properties = new PropertyDescriptorCollection(null);
                foreach (var obj in enumerable)
                {
                    properties.Add(new DomainObjectDescriptor(obj, enumerable));
                }
                return properties;
            }

            return base.GetProperties(context, value, attributes);
        }
    }
}
