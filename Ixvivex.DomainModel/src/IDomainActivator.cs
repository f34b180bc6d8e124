/*
 * Contract for the service that creates domain instances for a store. Instances are selected by
 * generic type, interface Type or string id, optionally with constructor arguments or a setup
 * callback. It also holds the registries of domain type, instance factory and instance builder
 * configurations, and is aware of both a message bus and a store.
 */
namespace Ixvivex.DomainModel
{
  using System;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime.CodeAnalysis;
  using Ixvivex.DomainModel.MessageBus;

  public interface IDomainActivator : IMessageBusAware, IDomainModelStoreAware
  {
    /// <summary>
    /// Looks a factory up by its own type rather than by id. The attribute marks this signature as
    /// open to change.
    /// </summary>
    [Experimental("This signature may be changed in the next releases. Use on your own risk.")]
    TInstanceFactory GetInstanceFactory<TInstanceFactory>() where TInstanceFactory : class, IDomainInstanceFactory;

    IDomainInstanceFactory GetInstanceFactory(string id);

    TInstance CreateInstance<TInstance>();
    TInstance CreateInstance<TInstance>(params object[] args);
    object CreateInstance(Type iface);
    object CreateInstance(Type iface, params object[] args);
    object CreateInstance(string id);
    object CreateInstance(string id, params object[] args);

    /// <summary>
    /// Takes a DomainInstanceSetupDelegate that receives a TInstance, in addition to the arguments
    /// CreateInstance takes.
    /// </summary>
    TInstance CreateAndSetupInstance<TInstance>(DomainInstanceSetupDelegate<TInstance> setupDelegate);
    TInstance CreateAndSetupInstance<TInstance>(DomainInstanceSetupDelegate<TInstance> setupDelegate, params object[] args);
    TInstance CreateAndSetupInstance<TInstance>(Type iface, DomainInstanceSetupDelegate<TInstance> setupDelegate, params object[] args);

    /// <summary>
    /// Lets a caller test an id or interface before calling CreateInstance. TryCreateInstance
    /// instead reports failure through its bool result.
    /// </summary>
    bool CanCreateInstance(string id);
    bool CanCreateInstance(Type iface);

    /// <summary>
    /// Tries to create an instance of <paramref name="domainInstance"/>'s type.
    /// </summary>
    /// <returns>Flag indicating <i>true</i> when creation was successfull, otherwise <i>false</i></returns>
    bool TryCreateInstance<TInstance>(out TInstance domainInstance);

    /// <summary>
    /// Tries to create a domain instance given its declared id (class name).
    /// </summary>
    /// <returns>Flag indicating <i>true</i> when creation was successfull, otherwise <i>false</i></returns>
    bool TryCreateInstance(string id, out object domainInstance);

    /// <summary>
    /// Returns an IDomainActivator, so type registrations can be chained. Factory and builder
    /// registrations return void.
    /// </summary>
    IDomainActivator AddDomainType(IDomainTypeConfiguration domainType);
    IList<IDomainTypeConfiguration> DomainTypes { get; }

    void AddDomainInstanceFactory(IDomainInstanceFactoryConfiguration domainInstanceFactory);
    IList<IDomainInstanceFactoryConfiguration> DomainInstanceFactories { get; }

    /// <summary>
    /// Settable preparer for created instances. IDomainInstanceFactory carries a property of the
    /// same type.
    /// </summary>
    IDomainInstancePreparer InstancePreparer { get; set; }

    bool NotifyMessageBus { get; set; }

    IDomainInstanceBuilder GetInstanceBuilder(string builderId);

    TBuilder GetInstanceBuilder<TBuilder>(string builderId)
      where TBuilder : class, IDomainInstanceBuilder;

    void AddDomainInstanceBuilder(IDomainInstanceBuilderConfiguration domainInstanceBuilder);

    IList<IDomainInstanceBuilderConfiguration> DomainInstanceBuilders { get; }
  }
}
