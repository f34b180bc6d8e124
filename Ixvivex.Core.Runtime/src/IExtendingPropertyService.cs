/*
 * Central lookup for extending properties. Properties are found by extended type, given as a Type
 * argument or a generic parameter, and by name, each in a Get form and in a Try form that reports
 * through a bool and an out value. Values are read per component by property name, untyped or as
 * T. GetExtendingPropertyValues yields a sequence of T values for a component,
 * AddExtendingPropertiesValues acts on an IPropertyExtendable, and the Resolve methods take the
 * component type as a generic parameter.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Stable("No changes expected in the near future.")]
    public interface IExtendingPropertyService
    {
        object GetExtendingPropertyValue(object component, string extendingPropertyName);

        T GetExtendingPropertyValue<T>(object component, string extendingPropertyName);

        bool TryGetExtendingPropertyValue(object component, string extendingPropertyName, out object value);

        bool TryGetExtendingPropertyValue<T>(object component, string extendingPropertyName, out T value);

        IExtendingProperty GetExtendingProperty(Type type, string name);

        IExtendingProperty GetExtendingProperty<T>(string name);

        IExtendingProperty[] GetExtendingProperties(Type type);

        IExtendingProperty[] GetExtendingProperties<T>();

        bool TryGetExtendingProperty(Type type, string name, out IExtendingProperty extendingProperty);

        bool TryGetExtendingProperty<T>(string name, out IExtendingProperty extendingProperty);

        bool TryGetExtendingProperties(Type type, out IExtendingProperty[] extendingProperties);

        bool TryGetExtendingProperties<T>(out IExtendingProperty[] extendingProperties);

        void AddExtendingPropertiesValues(IPropertyExtendable extendable);

        IEnumerable<T> GetExtendingPropertyValues<T>(object component);

        TValue ResolveExtendingPropertyValue<TComponent, TValue>(TComponent component, string extendingPropertyName);

        IExtendingProperty ResolveExtendingProperty<TComponent>(string extendingPropertyName);
    }
}
