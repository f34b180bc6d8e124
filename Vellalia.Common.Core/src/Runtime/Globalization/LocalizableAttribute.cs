/*
 * Names a resource type and one of its static properties, and reads that property's value on
 * request through LocalizationHelper, cast to the requested type.
 */
using System;

namespace Vellalia.Common.Core.Runtime.Globalization
{
    public class LocalizableAttribute
        : Attribute
    {
        private Type ResourceType { get; set; }

        private string ResourcePropertyName { get; set; }

        #region Constructors

        public LocalizableAttribute(Type resourceType, string resourcePropertyName)
        {
            ResourceType = resourceType;
            ResourcePropertyName = resourcePropertyName;
        }

        #endregion

        public T GetResourcePropertyValue<T>()
        {
            return LocalizationHelper.GetResourcePropertyValue<T>(ResourceType, ResourcePropertyName);
        }
    }
}
