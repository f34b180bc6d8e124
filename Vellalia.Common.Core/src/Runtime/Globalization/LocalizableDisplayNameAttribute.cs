/*
 * Supplies a display name read from a static property of a resource type instead of a fixed
 * string. The name is looked up through LocalizationHelper on first read and cached after that.
 */
using System;
using System.ComponentModel;

namespace Vellalia.Common.Core.Runtime.Globalization
{
    [System.ComponentModel.Localizable(false)]
    public class LocalizableDisplayNameAttribute
        : DisplayNameAttribute
    {
        private string m_DisplayName;
        private readonly string m_ResourcePropertyName;
        private readonly Type m_ResourceType;

        #region Constructors

        public LocalizableDisplayNameAttribute(Type resourceType, string resourcePropertyName)
        {
            m_ResourceType = resourceType;
            m_ResourcePropertyName = resourcePropertyName;
        }

        #endregion

        public override string DisplayName
        {
            get
            {
                // A null or empty lookup result does not count as cached, so the lookup repeats on
                // every read until a non-empty name comes back.
                if(string.IsNullOrEmpty(m_DisplayName))
                {
                    m_DisplayName = GetResourcePropertyValue<string>();
                }
                return m_DisplayName;
            }
        }

        private T GetResourcePropertyValue<T>()
        {
            return LocalizationHelper.GetResourcePropertyValue<T>(m_ResourceType, m_ResourcePropertyName);
        }
    }
}
