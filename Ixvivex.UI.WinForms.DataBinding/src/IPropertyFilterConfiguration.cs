/*
 * Settable record describing a property filter: an id, an implementing class, a name, a
 * description, a flag for ignoring class properties, and the filter itself.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.UI.WinForms.DataBinding
{
    public interface IPropertyFilterConfiguration
    {
        string Id { get; set; }
        Type ImplementingClass { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        bool IgnoreClassProperties { get; set; }
        IFilter<PropertyDescriptor> FilterConfiguration { get; set; }
    }
}
