/*
 * Creates and caches data providers and data links, either from an extension id registered under
 * this service's two extension points or directly from an implementation type. Before building
 * anything, each Create method searches the instances it already holds and returns a match:
 * providers match by Id or exact runtime type, and links match by Id or exact type together with
 * an equal source. Every newly built provider or link that implements IMessageBusAware is
 * subscribed to one message bus, which is built on first use and then shared, so these objects can
 * exchange change messages. Links enter the established list only through RegisterDataLink and
 * leave it through UnregisterDataLink.
 */
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Internal.DataBinding;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Utilities;
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Internal.DataBinding
{
  [ServiceAttribute(typeof(IDataBindingService), typeof(DataBindingService), "ixvivex.core.runtime.dataBindingService", "ixvivex.core.runtime.internal")]
  [ExtensionPoint("ixvivex.core.runtime.dataBindings.dataLinks", "ixvivex.core.runtime.internal")]
  [ExtensionPoint("ixvivex.core.runtime.dataBindings.dataProviders", "ixvivex.core.runtime.internal")]
  public class DataBindingService : Service, IDataBindingService
  {
    readonly IObjectBuilderService m_ObjectBuilderService;

    readonly IExtensionRegistry m_ExtensionRegistry;

    /// <summary>
    /// Holds every link registered so far, whether it was built here or passed to RegisterDataLink;
    /// RegisteredDataLinks is created over this same list.
    /// </summary>
    readonly List<IDataLink> m_EstablishedDataLinks = new List<IDataLink>();

    /// <summary>
    /// Built on first access by the DataProviders property.
    /// </summary>
    ExtensionAccessor m_DataProviders;

    /// <summary>
    /// Built on first access by the DataLinks property.
    /// </summary>
    ExtensionAccessor m_DataLinks;

    /// <summary>
    /// Set on first access of MessageBus and kept from then on, so every subscriber registered by
    /// this service shares one bus.
    /// </summary>
    IMessageBus m_MessageBus;

    /// <summary>
    /// Created once, on the first read of RegisteredDataLinks.
    /// </summary>
    Ixvivex.Core.Utilities.IReadOnlyCollection<IDataLink> m_RegisteredDataLinks;

    List<IDataProvider> m_DataProviderInstances;

    public DataBindingService(IExtensionRegistry extensionRegistry, IObjectBuilderService objectBuilderService)
    {
      this.m_ExtensionRegistry = extensionRegistry;
      this.m_ObjectBuilderService = objectBuilderService;
    }

    public IObjectBuilderService ObjectBuilderService
    {
      get
      {
        return this.m_ObjectBuilderService;
      }
    }

    public IExtensionRegistry ExtensionRegistry
    {
      get
      {
        return this.m_ExtensionRegistry;
      }
    }

    ExtensionAccessor DataProviders
    {
      get
      {
        if (this.m_DataProviders == null)
        {
          this.m_DataProviders = new ExtensionAccessor("ixvivex.core.runtime.dataBindings.dataProviders", this.ExtensionRegistry);
        }
        return this.m_DataProviders;
      }
    }

    ExtensionAccessor DataLinks
    {
      get
      {
        if (this.m_DataLinks == null)
        {
          this.m_DataLinks = new ExtensionAccessor("ixvivex.core.runtime.dataBindings.dataLinks", this.ExtensionRegistry);
        }
        return this.m_DataLinks;
      }
    }

    public IMessageBus MessageBus
    {
      get
      {
        if (this.m_MessageBus == null)
        {
          // BuildTransient runs only on this first call; storing the result in the field is what
          // makes the bus shared rather than rebuilt each time.
          this.m_MessageBus = this.ObjectBuilderService.BuildTransient<IMessageBus>(typeof(MessageBus));
        }
        return this.m_MessageBus;
      }
    }

    public IDataProvider CreateDataProvider(string id)
    {
      // A cached provider whose Id equals the requested id is returned as it is, without touching
      // the extension registry again.
      IDataProvider dataProvider = DataProviderInstances.Find(delegate(IDataProvider d) { return d.Id == id; });
      if (dataProvider != null)
      {
        return dataProvider;
      }

      IExtension matchingDataProviderExtension = this.DataProviders.GetExtension(id);
      // An extension that is registered but names no implementation type is a configuration error,
      // not an empty result.
      if (!matchingDataProviderExtension.HasImplementation)
      {
        throw new PlatformConfigurationException(string.Format(Messages.ExtensionWithoutImplementationFMT, new object[] { id }));
      }

      dataProvider = this.ObjectBuilderService.BuildTransient<IDataProvider>(matchingDataProviderExtension.Implementation);

      // The provider subscribes before it is cached, so a provider returned by any later call is
      // already on the bus.
      if (dataProvider is IMessageBusAware)
      {
        this.MessageBus.RegisterSubscriber((IMessageBusAware)dataProvider);
      }

      DataProviderInstances.Add(dataProvider);

      return dataProvider;
    }

    public IDataProvider CreateDataProvider(Type implementation)
    {
      // Matching uses exact type equality, so a cached instance of a subclass is not reused for
      // its base type.
      IDataProvider dataProvider = DataProviderInstances.Find(delegate(IDataProvider d) { return d.GetType() == implementation; });
      if (dataProvider != null)
      {
        return dataProvider;
      }

      dataProvider = this.ObjectBuilderService.BuildTransient<IDataProvider>(implementation);

      if (dataProvider is IMessageBusAware)
      {
        this.MessageBus.RegisterSubscriber((IMessageBusAware)dataProvider);
      }

      DataProviderInstances.Add(dataProvider);

      return dataProvider;
    }

    public IDataLink CreateDataLink(string id, object source)
    {
      // object.Equals also treats two null sources as equal; for example, calling this twice with
      // id "x" and the same source returns one link, while a different source builds a second
      // link.
      IDataLink dataLink = EstablishedDataLinks.Find(delegate(IDataLink d) { return d.Id == id && object.Equals(d.Source, source); });
      if (dataLink != null)
      {
        return dataLink;
      }

      IExtension matchingDataLinkExtension = this.DataLinks.GetExtension(id);
      if (!matchingDataLinkExtension.HasImplementation)
      {
        throw new PlatformConfigurationException(string.Format(Messages.ExtensionWithoutImplementationFMT, new object[] { id }));
      }

      dataLink = this.ObjectBuilderService.BuildTransient<IDataLink>(matchingDataLinkExtension.Implementation);

      // The link is registered and, where it is IMessageBusAware, subscribed before Configure
      // runs; if Configure throws, the link stays in the established list.
      RegisterDataLink(dataLink);
      dataLink.Configure(source);

      return dataLink;
    }

    public IDataLink CreateDataLink(Type implementation, object source)
    {
      IDataLink dataLink = EstablishedDataLinks.Find(delegate(IDataLink d) { return d.GetType() == implementation && object.Equals(d.Source, source); });
      if (dataLink != null)
      {
        return dataLink;
      }

      dataLink = this.ObjectBuilderService.BuildTransient<IDataLink>(implementation);

      RegisterDataLink(dataLink);
      dataLink.Configure(source);

      return dataLink;
    }

    /// <summary>
    /// Returns a new array, which is empty when no registered link has an equal source.
    /// </summary>
    public IDataLink[] FindDataLinksForSource(object source)
    {
      return EstablishedDataLinks.FindAll(delegate(IDataLink l) { return object.Equals(l.Source, source); }).ToArray();
    }

    List<IDataLink> EstablishedDataLinks
    {
      get
      {
        return this.m_EstablishedDataLinks;
      }
    }

    public Ixvivex.Core.Utilities.IReadOnlyCollection<IDataLink> RegisteredDataLinks
    {
      get
      {
        if (this.m_RegisteredDataLinks == null)
        {
          this.m_RegisteredDataLinks = new ReadOnlyCollection<IDataLink>(this.m_EstablishedDataLinks);
        }
        return this.m_RegisteredDataLinks;
      }
    }

    /// <summary>
    /// Nothing checks for duplicates, so registering the same link twice puts it in the list twice.
    /// </summary>
    public void RegisterDataLink(IDataLink link)
    {
      EstablishedDataLinks.Add(link);

      if (link is IMessageBusAware)
      {
        this.MessageBus.RegisterSubscriber((IMessageBusAware)link);
      }
    }

    /// <summary>
    /// List.Remove takes out only the first occurrence and does nothing if the link is absent.
    /// </summary>
    public void UnregisterDataLink(IDataLink link)
    {
      EstablishedDataLinks.Remove(link);

      if (link is IMessageBusAware)
      {
        this.MessageBus.UnregisterSubscriber((IMessageBusAware)link);
      }
    }

    /// <summary>
    /// Created on first access; providers are added only by the two CreateDataProvider overloads.
    /// </summary>
    List<IDataProvider> DataProviderInstances
    {
      get
      {
        if (this.m_DataProviderInstances == null)
        {
          this.m_DataProviderInstances = new List<IDataProvider>();
        }
        return this.m_DataProviderInstances;
      }
    }
  }
}
