/*
 * Supplies custom type descriptions. For a PreferencePage instance it returns a descriptor that
 * lists the page's elements as properties; for any other instance it returns the default
 * description.
 */
using Ixvivex.Core.Runtime.Preference;

using System;
using System.ComponentModel;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal class PreferencePageTypeDescriptionProvider : TypeDescriptionProvider
  {
    private readonly TypeDescriptionProvider m_BaseProvider;

    private static IPreferenceService PreferenceService
    {
      get { return ServiceRegistry.Instance.GetService<IPreferenceService>(); }
    }

    public PreferencePageTypeDescriptionProvider()
    {
      // The provider registered for Object gives the default reflection-based description without
      // passing back through this provider, which is attached to PreferencePage.
      m_BaseProvider = System.ComponentModel.TypeDescriptor.GetProvider(typeof(Object));
    }
    
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, Object instance)
    {
      PreferencePage page;
      if ((page = instance as PreferencePage) != null)
      {
        // The preference service is fetched from the service registry on each call.
        return new PreferencePageTypeDescriptor(page, PreferenceService, m_BaseProvider.GetTypeDescriptor(objectType, instance));
      }
      
      return m_BaseProvider.GetTypeDescriptor(objectType, instance);
    }
  }
}
