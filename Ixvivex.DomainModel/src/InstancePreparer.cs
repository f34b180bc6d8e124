using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Preparer of a store's new domain instances: besides the store, hands them the message bus and
  /// the extending property service when they take them.
  /// </summary>
  public class InstancePreparer : DomainInstancePreparer, IMessageBusAware
  {
    #region Construction

    public InstancePreparer(IDomainModelStore domainModelStore)
    {
      DomainModelStore = domainModelStore;
    }

    #endregion

    #region Properties

    public IMessageBus MessageBus { get; set; }

    public IExtendingPropertyService ExtendingPropertyService { get; set; }

    #endregion

    #region DomainInstancePreparer Members

    protected override object Prepare(object instance)
    {
      var messageBusAware = instance as IMessageBusAware;
      if (messageBusAware != null && MessageBus != null)
      {
        messageBusAware.MessageBus = MessageBus;
      }

      var extendingPropertyServiceAware = instance as IExtendingPropertyServiceAware;
      if (extendingPropertyServiceAware != null && ExtendingPropertyService != null)
      {
        extendingPropertyServiceAware.ExtendingPropertyService = ExtendingPropertyService;
      }

      return instance;
    }

    #endregion
  }
}
