/*
 * Contract for a factory bound to one domain type and its interface type. It creates instances
 * either from given arguments or with defaults, and holds its own settable preparer.
 */
namespace Ixvivex.DomainModel
{
  using System;

  using Ixvivex.DomainModel.MessageBus;

  public interface IDomainInstanceFactory : IMessageBusAware, IDomainModelStoreAware
  {
    Type DomainType { get; }

    Type InterfaceType { get; }

    object CreateInstance(object[] args);

    object CreateInstanceWithDefaults();

    IDomainInstancePreparer InstancePreparer { get; set; }
  }
}
