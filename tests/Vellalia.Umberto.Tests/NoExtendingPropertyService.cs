using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// The persistence service needs the runtime's extending property service, which the runtime
    /// does not supply yet; this one knows no extending properties.
    /// </summary>
    [Service(typeof(IExtendingPropertyService), typeof(NoExtendingPropertyService), "vellalia.umberto.tests.extendingPropertyService", TestBundle.Id)]
    public class NoExtendingPropertyService : Service, IExtendingPropertyService
    {
        public object GetExtendingPropertyValue(object component, string extendingPropertyName)
        {
            throw new KeyNotFoundException(extendingPropertyName);
        }

        public T GetExtendingPropertyValue<T>(object component, string extendingPropertyName)
        {
            throw new KeyNotFoundException(extendingPropertyName);
        }

        public bool TryGetExtendingPropertyValue(object component, string extendingPropertyName, out object value)
        {
            value = null;
            return false;
        }

        public bool TryGetExtendingPropertyValue<T>(object component, string extendingPropertyName, out T value)
        {
            value = default(T);
            return false;
        }

        public IExtendingProperty GetExtendingProperty(Type type, string name)
        {
            throw new KeyNotFoundException(name);
        }

        public IExtendingProperty GetExtendingProperty<T>(string name)
        {
            throw new KeyNotFoundException(name);
        }

        public IExtendingProperty[] GetExtendingProperties(Type type)
        {
            return new IExtendingProperty[0];
        }

        public IExtendingProperty[] GetExtendingProperties<T>()
        {
            return new IExtendingProperty[0];
        }

        public bool TryGetExtendingProperty(Type type, string name, out IExtendingProperty extendingProperty)
        {
            extendingProperty = null;
            return false;
        }

        public bool TryGetExtendingProperty<T>(string name, out IExtendingProperty extendingProperty)
        {
            extendingProperty = null;
            return false;
        }

        public bool TryGetExtendingProperties(Type type, out IExtendingProperty[] extendingProperties)
        {
            extendingProperties = null;
            return false;
        }

        public bool TryGetExtendingProperties<T>(out IExtendingProperty[] extendingProperties)
        {
            extendingProperties = null;
            return false;
        }

        public void AddExtendingPropertiesValues(IPropertyExtendable extendable)
        {
        }

        public IEnumerable<T> GetExtendingPropertyValues<T>(object component)
        {
            return Enumerable.Empty<T>();
        }

        public TValue ResolveExtendingPropertyValue<TComponent, TValue>(TComponent component, string extendingPropertyName)
        {
            throw new KeyNotFoundException(extendingPropertyName);
        }

        public IExtendingProperty ResolveExtendingProperty<TComponent>(string extendingPropertyName)
        {
            throw new KeyNotFoundException(extendingPropertyName);
        }
    }
}
