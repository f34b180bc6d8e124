namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Some constants for the graph mediator.
    /// </summary>
    public static class GraphMediatorConstants
    {
        /// <summary>
        /// The API bundle id.
        /// </summary>
        public const string ApiBundleId = "ixvivex.graphMediator";

        /// <summary>
        /// The identifier of the graph adapter point.
        /// </summary>
        public const string GraphNetAdapterPointId = "ixvivex.graphMediator.graphNetAdapterPoint";

        /// <summary>
        /// The identifier of the graph element adapter point.
        /// </summary>
        public const string GraphElementAdapterPointId = "ixvivex.graphMediator.graphElementAdapterPoint";

        /// <summary>
        /// The identifieer of the logical object factory point.
        /// </summary>
        public const string LogicalObjectFactoryPointId = "ixvivex.graphMediator.logicalObjectFactoryPoint";

        /// <summary>
        /// The identifier of the logical net point/
        /// </summary>
        public const string LogicalNetPointId = "ixvivex.graphMediator.logicalNetPoint";

        /// <summary>
        /// Additional context definition for a connect operation
        /// </summary>
        public const string ConnectContext = "graphMediator.connect";

        /// <summary>
        /// Additional context definition for a remove elements operation
        /// </summary>
        public const string RemoveElementsContext = "graphMediator.removeElements";

        /// <summary>
        /// Additional context definition for a reconnect operation
        /// </summary>
        public const string ReconnectContext = "graphMediator.reconnect";

        /// <summary>
        /// Additional context definition for a add elements operation
        /// </summary>
        public const string AddNodeContext = "graphMediator.addNode";

        /// <summary>
        /// Additional context definition for a add extension object operation
        /// </summary>
        public const string AddExtensionObjectContext = "graphMediator.addExtensionObject";

        /// <summary>
        /// Parameter name for the reconnect parameter.
        /// </summary>
        public const string ReconnectParameter = "reconnect";

        /// <summary>
        /// Parameter name for the element parameter.
        /// </summary>
        public const string ElementParameter = "element";

        /// <summary>
        /// Parameter name for the net parameter.
        /// </summary>
        public const string NetParameter = "net";

        /// <summary>
        /// Parameter name for the graph net parameter.
        /// </summary>
        public const string GraphNetParameter = "graphNet";

        /// <summary>
        /// Parameter name for the source parameter.
        /// </summary>
        public const string SourceParameter = "source";

        /// <summary>
        /// Parameter name for the destination parameter.
        /// </summary>
        public const string DestinationParameter = "destination";

        /// <summary>
        /// Parameter name for the edge parameter.
        /// </summary>
        public const string EdgeParameter = "edge";

        /// <summary>
        /// Parameter name for the elements parameter.
        /// </summary>
        public const string ElementsParameter = "elements";

        /// <summary>
        /// Parameter name for the extenion object parameter.
        /// </summary>
        public const string ExtensionObjectParameter = "extensionObject";
	}
}
