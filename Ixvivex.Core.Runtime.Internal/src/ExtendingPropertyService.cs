/*
 * Loads the extending properties from their point once, as transient instances, and answers every
 * lookup from that list. A property matches a type when its ExtendedType is assignable from the
 * type, so a property declared for a base class or interface covers its derived types. A name
 * lookup takes the first match in registration order. Lookups made from a component use its
 * GetInstanceType(), and the generic overloads forward to the Type-based methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Knows the extending properties declared at the extending-properties point, built once on
    /// first use. A property declared for a type also extends the types derived from it or
    /// implementing it.
    /// </summary>
    [Service(typeof(IExtendingPropertyService), typeof(ExtendingPropertyService), "ixvivex.core.runtime.extendingPropertyService", "ixvivex.core.runtime.internal", Name = OriginalName)]
    internal sealed class ExtendingPropertyService : Service, IExtendingPropertyService
    {
        public const string OriginalName = "Extending Property Service";

        private readonly IExtensionRegistry m_ExtensionRegistry;
        /// <summary>
        /// Stays null until first use; after that the list is fixed for the life of the service.
        /// </summary>
        private List<IExtendingProperty> m_ExtendingProperties;

        public ExtendingPropertyService(IExtensionRegistry extensionRegistry)
        {
            m_ExtensionRegistry = extensionRegistry;
        }

        private List<IExtendingProperty> ExtendingProperties
        {
            get
            {
                if (m_ExtendingProperties == null)
                {
                    // One instance is built per extension; a failed build propagates out of the
                    // first lookup.
                    m_ExtendingProperties = m_ExtensionRegistry.GetExtensions(Constants.Points.ExtendingProperties)
                        .Select(extension => extension.BuildTransient<IExtendingProperty>()).ToList();
                }
                return m_ExtendingProperties;
            }
        }

        public object GetExtendingPropertyValue(object component, string extendingPropertyName)
        {
            // Throws KeyNotFoundException, through GetExtendingProperty, when the component's type
            // has no property of that name.
            return GetExtendingProperty(component.GetInstanceType(), extendingPropertyName).GetValue(component);
        }

        public T GetExtendingPropertyValue<T>(object component, string extendingPropertyName)
        {
            // A value that is not a T throws InvalidCastException. A null value works for
            // reference types, but unboxing null to a value type throws NullReferenceException.
            return (T)GetExtendingPropertyValue(component, extendingPropertyName);
        }

        public bool TryGetExtendingPropertyValue(object component, string extendingPropertyName, out object value)
        {
            IExtendingProperty extendingProperty;
            if (TryGetExtendingProperty(component.GetInstanceType(), extendingPropertyName, out extendingProperty))
            {
                value = extendingProperty.GetValue(component);
                return true;
            }
            value = null;
            return false;
        }

        public bool TryGetExtendingPropertyValue<T>(object component, string extendingPropertyName, out T value)
        {
            object untypedValue;
            bool found = TryGetExtendingPropertyValue(component, extendingPropertyName, out untypedValue);
            // When the property is missing the out value is default(T). A found value goes through
            // the same cast as above.
            value = found ? (T)untypedValue : default(T);
            return found;
        }

        public IExtendingProperty GetExtendingProperty(Type type, string name)
        {
            IExtendingProperty extendingProperty;
            if (!TryGetExtendingProperty(type, name, out extendingProperty))
            {
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Type '{0}' has no extending property '{1}'.", type, name));
            }
            return extendingProperty;
        }

        public IExtendingProperty GetExtendingProperty<T>(string name)
        {
            return GetExtendingProperty(typeof(T), name);
        }

        public IExtendingProperty[] GetExtendingProperties(Type type)
        {
            // Example: a property declared for IDisposable matches any type implementing it, and
            // one declared for object matches every type. Registration order is kept.
            return ExtendingProperties.Where(extendingProperty => extendingProperty.ExtendedType.IsAssignableFrom(type)).ToArray();
        }

        public IExtendingProperty[] GetExtendingProperties<T>()
        {
            return GetExtendingProperties(typeof(T));
        }

        public bool TryGetExtendingProperty(Type type, string name, out IExtendingProperty extendingProperty)
        {
            // Name comparison is ordinal and case-sensitive. If a base type and a derived type
            // each declare the same name, the one registered first wins.
            extendingProperty = GetExtendingProperties(type).FirstOrDefault(candidate => candidate.Name == name);
            return extendingProperty != null;
        }

        public bool TryGetExtendingProperty<T>(string name, out IExtendingProperty extendingProperty)
        {
            return TryGetExtendingProperty(typeof(T), name, out extendingProperty);
        }

        public bool TryGetExtendingProperties(Type type, out IExtendingProperty[] extendingProperties)
        {
            extendingProperties = GetExtendingProperties(type);
            // The array is assigned even when it is empty, so the out value is never null.
            return extendingProperties.Length > 0;
        }

        public bool TryGetExtendingProperties<T>(out IExtendingProperty[] extendingProperties)
        {
            return TryGetExtendingProperties(typeof(T), out extendingProperties);
        }

        /// <summary>
        /// Gives the instance an entry for each of its extending properties that it has no value
        /// for yet: the default of the property type. Values already there stay.
        /// </summary>
        public void AddExtendingPropertiesValues(IPropertyExtendable extendable)
        {
            foreach (IExtendingProperty extendingProperty in GetExtendingProperties(extendable.GetInstanceType()))
            {
                // Keys already present keep their values, so calling this again is harmless.
                if (!extendable.ExtendingPropertyValues.ContainsKey(extendingProperty.Name))
                {
                    // Activator.CreateInstance gives a value type its zero value, for example 0
                    // for int and false for bool; reference types get null.
                    extendable.ExtendingPropertyValues.Add(extendingProperty.Name,
                        extendingProperty.PropertyType.IsValueType ? Activator.CreateInstance(extendingProperty.PropertyType) : null);
                }
            }
        }

        /// <summary>
        /// The values of the component's extending properties that are of type T.
        /// </summary>
        public IEnumerable<T> GetExtendingPropertyValues<T>(object component)
        {
            // OfType drops null values and values that are not T, so the result can hold fewer
            // items than there are properties.
            return GetExtendingProperties(component.GetInstanceType()).Select(extendingProperty => extendingProperty.GetValue(component)).OfType<T>();
        }

        public TValue ResolveExtendingPropertyValue<TComponent, TValue>(TComponent component, string extendingPropertyName)
        {
            // The property is resolved for the static type TComponent, not the instance type. A
            // property declared only for a derived type is not found when TComponent is its base.
            return (TValue)ResolveExtendingProperty<TComponent>(extendingPropertyName).GetValue(component);
        }

        public IExtendingProperty ResolveExtendingProperty<TComponent>(string extendingPropertyName)
        {
            return GetExtendingProperty(typeof(TComponent), extendingPropertyName);
        }
    }
}
