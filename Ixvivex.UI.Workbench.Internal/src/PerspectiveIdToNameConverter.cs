/*
 * Type converter that shows perspective names while the underlying value stays a perspective id,
 * using the perspectives listed by the page service. The standard values offered are ids, and
 * ConvertTo turns each into its name for display. ConvertFrom maps a typed name back to its id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench.Internal
{
    public class PerspectiveIdToNameConverter : StringConverter
    {
        private readonly IPageService m_PageService;

        public PerspectiveIdToNameConverter()
        {
            // The page service is resolved once from the global ServiceRegistry when the converter
            // is created.
            m_PageService = ServiceRegistry.Instance.GetService<IPageService>();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Does a linear scan and returns the name of the first perspective whose id matches; the
        /// destination type is not checked. An unmatched id gives null, and a non-string value
        /// throws InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string perspectiveId = (string)value;
                foreach (PerspectiveConfiguration cfg in m_PageService.AvailablePerspectives)
                {
                    if (cfg.Id == perspectiveId)
                    {
                        return cfg.Name;
                    }
                }

            return null;
        }

        /// <summary>
        /// Returns a snapshot of the available perspective ids, in the page service's order.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> list = new List<String>();
            foreach (PerspectiveConfiguration cfg in m_PageService.AvailablePerspectives)
            {
                list.Add(cfg.Id);
            }
            return new StandardValuesCollection(list);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Reverse of ConvertTo: returns the id of the first perspective with that exact,
        /// case-sensitive name, or null if none matches.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string perspectiveName = (string)value;
            foreach (PerspectiveConfiguration cfg in m_PageService.AvailablePerspectives)
            {
                if (cfg.Name == perspectiveName)
                {
                    return cfg.Id;
                }
            }

            return null;
        }
    }
}
