/*
 * Collects, as compile-time string constants, the ids of extension points, of single internal
 * implementations and of the two bundles of this UI assembly; the extension attribute classes pass
 * the point ids to their base.
 */
namespace Ixvivex.GraphMediator.UI
{
    public static class GraphMediatorUIConstants
    {
        #region Extention point id's

        public const string GraphMediatorEditorPointId = "ixvivex.graphMediator.ui.graphicalEditorPoint";

        public const string GraphicalDocumentResolverPointId = "ixvivex.graphMediator.ui.graphicalDocumentResolverPoint";

        public const string GraphicalControllerPointId = "ixvivex.graphMediator.ui.graphicalControllerPoint";

        public const string GraphicalNetEditorPointId = "ixvivex.graphMediator.ui.graphNetEditorPoint";

        public const string GraphicalObjectFactoryPointId = "ixvivex.graphMediator.ui.graphicalObjectFactoryPoint";

        /// <summary>
        /// Unlike the point ids above, the connect and reconnect handler point ids omit the ".ui"
        /// segment; ReconnectHandlerAttribute registers against the latter.
        /// </summary>
        public const string ConnectHandlerPointId = "ixvivex.graphMediator.connectHandlers";

        public const string ReconnectHandlerPointId = "ixvivex.graphMediator.reconnectHandlers";

        #endregion Extention point id's

        #region Singleton extention implementations

        /// <summary>
        /// Ids of individual internal implementations; all but OpenEditorCommandId start with the
        /// Internal bundle id.
        /// </summary>
        public const string DefaultGraphicalControllerId = "ixvivex.graphMediator.ui.internal.graphicalController";

        public const string GraphMediatorEditorFactoryId = "ixvivex.graphMediator.ui.internal.graphMediatorEditorFactory";

        public const string OpenEditorCommandId = "ixvivex.graphMediator.ui.commands.openEditor";

        public const string GraphNetEditorRegistryId = "ixvivex.graphMediator.ui.internal.graphNetEditorRegistry";

        public const string NullGraphicalDocumentResolverId = "ixvivex.graphMediator.ui.internal.nullGraphicalDocumentResolver";

        #endregion Singleton extention implementations

        #region Bundle id's

        public static class Bundle
        {
            public const string API = "ixvivex.graphMediator.ui";

            public const string Internal = "ixvivex.graphMediator.ui.internal";
        }

        #endregion Bundle id's
    }
}
