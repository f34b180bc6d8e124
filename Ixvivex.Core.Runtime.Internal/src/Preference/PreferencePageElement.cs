/*
 * Runtime view of one preference element, which reads the current value of a single named setting
 * from a preference store. The store is looked up by StoreId on the first read and then kept. The
 * value comes from the store's inner preferences object: through the SettingsBase indexer when it
 * is one, or otherwise through a public property of that name.
 */
using Ixvivex.Core.Runtime.Preference;

using System;
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal class PreferencePageElement : PreferenceRuntimePart, IPreferencePageElement
  {
    public PreferencePageElement(PreferencePageElementConfig cfg, Func<string, IPreferenceStore> getStoreById) : base(cfg)
    {
      m_Cfg = cfg;
      m_GetStoreById = getStoreById;
    }

    public string Name
    {
      get { return m_Cfg.Name; }
    }

    public string Description
    {
      get { return m_Cfg.Description; }
    }

    public string StoreId
    {
      get { return m_Cfg.StoreId; }
    }

    public string PropertyRef
    {
      get { return m_Cfg.PropertyRef; }
    }

    private IPreferenceStore Store
    {
      get
      {
        // Only a non-null result is cached, so a store that is not found is looked up again on the
        // next read.
        if (m_Store == null)
        {
          m_Store = m_GetStoreById(StoreId);
        }
        return m_Store;
      }
    }

    public object GetValue()
    {
      // An element without PropertyRef cannot name a value, so it fails before the store is
      // touched.
      if (string.IsNullOrEmpty(PropertyRef))
      {
        throw new PlatformConfigurationException(FormatPropertyNotFoundExceptionMessage());
      }

      var innerPreferences = Store.GetInnerPreferences();
      if (innerPreferences != null)
      {
        if (innerPreferences is System.Configuration.SettingsBase)
        {
          try
          {
            return (innerPreferences as System.Configuration.SettingsBase)[PropertyRef];
          }
          catch (System.Configuration.SettingsPropertyNotFoundException error)
          {
            // A missing setting is reported as a configuration error, with the settings exception
            // kept as the inner one.
            throw new PlatformConfigurationException(FormatPropertyNotFoundExceptionMessage(), error);
          }
        }

        // Lookup by name is case-sensitive and finds public properties only.
        PropertyInfo propertyInfo = innerPreferences.GetType().GetProperty(PropertyRef);
        if (propertyInfo != null)
        {
          return propertyInfo.GetValue(innerPreferences, null);
        }
      }

      // Reached when the store has no inner preferences or the object has no property named
      // PropertyRef.
      throw new PlatformConfigurationException(FormatPropertyNotFoundExceptionMessage());
    }

    private string FormatPropertyNotFoundExceptionMessage()
    {
      return "Cannot access value (property '" + PropertyRef + "' is not defined).";
    }

    public override string ToString()
    {
      return Id;
    }

    private readonly PreferencePageElementConfig m_Cfg;

    private readonly Func<string, IPreferenceStore> m_GetStoreById;

    private IPreferenceStore m_Store;
  }
}
