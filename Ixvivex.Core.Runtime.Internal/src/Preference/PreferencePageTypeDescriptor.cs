/*
 * Describes a preference page to TypeDescriptor consumers as a set of properties, one for each
 * page element whose store and setting can be found. Each property is a SettingsPropertyDescriptor
 * when the store's inner preferences object is a SettingsBase, and a ReflectionPropertyDescriptor
 * otherwise. Both are bound to the element and its store. The collection is rebuilt on every call.
 */
using Ixvivex.Core.Runtime.Preference;

using System;
using System.Configuration;
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal class PreferencePageTypeDescriptor : CustomTypeDescriptor
  {
    private readonly IPreferencePage m_PageInstance;
    private readonly IPreferenceService m_PreferenceService;
    private IPreferencePage PageInstance
    {
      get { return m_PageInstance; }
    }

    public PreferencePageTypeDescriptor(IPreferencePage page, IPreferenceService preferenceService, ICustomTypeDescriptor descriptor) : base(descriptor)
    {
      m_PageInstance = page;
      m_PreferenceService = preferenceService;
    }

    public override PropertyDescriptorCollection GetProperties()
    {
      // Passes an empty array so both overloads share one path.
      return GetProperties(new Attribute[0]);
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      return DoGetProperties(attributes);
    }

    private PropertyDescriptorCollection DoGetProperties(Attribute[] attributes)
    {
      var descriptorCollection = new PropertyDescriptorCollection(null);
      foreach (var element in m_PageInstance.Elements)
      {
        IPreferenceStore store;
        // Stores are resolved through the preference service. An element whose store id is not
        // found is skipped without logging.
        if (m_PreferenceService.TryGetStore(element.StoreId, out store))
        {
          var innerPreferences = store.GetInnerPreferences();
          if (innerPreferences == null)
          {
            throw new System.InvalidOperationException("No inner settings class for store " + store.Id);
          }

          var setting = innerPreferences as SettingsBase;
          if (setting != null)
          {
            try
            {
              // Reading the indexer only checks that the setting exists. A missing setting throws;
              // it is logged and that element is skipped rather than failing the whole page.
              var value = setting[element.PropertyRef];
            }
            catch (SettingsPropertyNotFoundException error)
            {
              Log.Error("Configuration error. Settings name and preference element name mismatch.", error);
              continue;
            }
            // PropertyValues is indexed by the same name the check above just found.
            descriptorCollection.Add(new SettingsPropertyDescriptor(setting.PropertyValues[element.PropertyRef],store, setting, element));
          }
          else
          {
            // For any other object the setting must be a public property of that name. If there is
            // none, the element is left out without logging.
            PropertyInfo propertyInfo = innerPreferences.GetType().GetProperty(element.PropertyRef);
            if (propertyInfo != null)
            {
              descriptorCollection.Add(new ReflectionPropertyDescriptor(propertyInfo, store, innerPreferences, element));
            }
          }
        }
      }

      return descriptorCollection;
    }

    private ILog Log
    {
      get
      {
        if (m_Log == null)
        {
          // A missing registry or log provider falls back to NullLog, so Log never returns null.
          // The logger is created once and reused.
          if (ServiceRegistry.Instance != null && ServiceRegistry.Instance.TryGetService<ILogProvider>(out var logProvider))
          {
            m_Log = logProvider.GetLogger(GetType());
          }
          else
          {
            m_Log = new NullLog();
          }
        }
        return m_Log;
      }
    }

    private ILog m_Log;
  }
}
