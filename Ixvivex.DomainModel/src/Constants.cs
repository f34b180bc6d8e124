namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Shared ids for the context, bundles, components, extension points and services; changing a
  /// value breaks every lookup done by that string.
  /// </summary>
  public static class Constants
  {
    public const string DomainModelStoreContextId = "ixvivex.domainModel.context.domainModelStoreContext";
    public const string DomainModelStoreParameter = "domainModelStore";
    /// <summary>
    /// The parameter name equals its own constant name, unlike the others here.
    /// </summary>
    public const string CloseAllStoresParameter = "CloseAllStoresParameter";

    public static class Bundles
    {
      public const string API = "ixvivex.domainModel";
      public const string Internal = "ixvivex.domainModel.internal";
    }

    public static class Components
    {
      public const string ConversationEventManager = "ixvivex.domainModel.components.conversationEventManager";

      public const string ConversationProvider = "ixvivex.domainModel.conversation.provider";

      public const string DomainModelServiceMessageBusSuspender = "ixvivex.domainModel.components.messageBusSuspender";
    }

    /// <summary>
    /// Extension point ids; mixed case is part of each id, so "domainModel" and
    /// "domainmodelservice" must stay as written.
    /// </summary>
    public static class Points
    {
      public const string DomainModelListeners = "ixvivex.domainModel.points.domainModelListeners";

      /// <summary>
      /// The Equinox point extension identifier for DomainModelServivce DomainModelGenesisPoints.
      /// </summary>
      public const string DomainModelGenesisPointId = "ixvivex.domainmodelservice.genesispoint";

      /// <summary>
      /// The Equinox point extension identifier for DomainModelServivce DomainModelInstanceFactoryPointId.
      /// </summary>
      public const string DomainModelInstanceFactoryPointId = "ixvivex.domainmodelservice.instancefactorypoint";

      /// <summary>
      /// The Equinox point extension identifier for DomainModelServivce DomainModelInstanceBuilderPoint.
      /// </summary>
      public const string DomainModelInstanceBuilderPointId = "ixvivex.domainmodelservice.instancebuilderpoint";

      /// <summary>
      /// The Equinox point extension identifier for DomainModelServivce DomainModelStorePoint.
      /// </summary>
      public const string DomainModelStorePointId = "ixvivex.domainmodelservice.modelstorepoint";

      /// <summary>
      /// The Equinox point extension identifier for the MessageBus' filters.
      /// </summary>
      public const string DomainModelMessageBusFilterPointId = "ixvivex.domainmodelservice.messagebus.filters";

      /// <summary>
      /// The Equinox point extension identifier for DomainModelServivce DomainModelConsistencyValidationPointId.
      /// </summary>
      public const string DomainModelConsistencyValidationPointId = "ixvivex.domainmodelservice.consistencyvalidationservicepoint";
    }

    /// <summary>
    /// Service ids for lookup; the consistency service id has no dot before its last part, and
    /// callers must use it exactly.
    /// </summary>
    public static class Services
    {
      /// <summary>
      /// The Equinox extension service id for the DomainModelService main interface IDomainModelService.
      /// </summary>
      public const string DomainModelServiceId = "ixvivex.domainModel.domainModelService";

      /// <summary>
      /// The Equinox extension service id for the DomainModelConsistencyValidationService interface IDomainModelConsistencyValidationService.
      /// </summary>
      public const string DomainModelConsistencyValidationService = "ixvivex.domainModelDomainModelConsistencyValidationService";

      /// <summary>
      /// The Equinox extension service id for the DomainModelListener service.
      /// </summary>
      public const string DomainModelListener = "ixvivex.domainModel.services.domainModelListener";
    }
  }
}
