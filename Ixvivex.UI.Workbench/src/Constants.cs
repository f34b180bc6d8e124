using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Central holder for basic constants. For constants specific to certain usage areas,
    /// see classes <see cref="Extensions">Constants.Extensions</see> or <see cref="SettingNames">Constants.SettingNames</see>. 
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Id of the workbench configured by the Ixvivex UI Workbench internal
        /// setup.
        /// </summary>
        public const string Workbench = "ixvivex.ui.workbench.internal.workbench";

        /// <summary>
        /// Id of the workbench configuration.
        /// </summary>
        public const string WorkbenchConfigurationId = "ixvivex.ui.workbench.configuration";

        /// <summary>
        /// Id of the workbench context.
        /// </summary>
        public const string WorkbenchContextId = "ixvivex.ui.workbench.context";

        /// <summary>
        /// Id of the extension declaring contributions to the main application launchable.
        /// </summary>
        public const string ApplicationLaunchableId = "ixvivex.ui.workbench.applicationLaunchable";

        /// <summary>
        /// Id of the extension declaring contributions to the workbench's application console.
        /// </summary>
        public const string ApplicationConsoleId = "ixvivex.ui.workbench.applicationConsole";

        /// <summary>Id of the main work bench window's tool bar.</summary>
        public const string MainToolbarId = "ixvivex.ui.workbench.mainToolbar";

        /// <summary>Provides selection services to the workbench.</summary>
        public const string WorkbenchContextSelectionServiceId = "ixvivex.ui.workbench.context.selectionservice";

        /// <summary>Provides page services to the workbench.</summary>
        public const string WorkbenchContextPageServiceId = "ixvivex.ui.workbench.context.pageservice";

        /// <summary>
        /// The type name of the perspective id to name converter.
        /// </summary>
        public const string PerspectiveIdToNameConverterTypeName = "Ixvivex.UI.Workbench.Internal.PerspectiveIdToNameConverter, Ixvivex.UI.Workbench.Internal";

        ///<summary>Bundles of interest in the context of workbench handling.</summary>
        public static class Bundles
        {
            /// <summary>Well known workbench api bundle id.</summary>
            public const string Api = "ixvivex.ui.workbench";
            
            ///<summary>The workbench definition as supplied by the ixvivex UI Workbench on its own.</summary>
            public const string Internal = "ixvivex.ui.workbench.internal";
        }

        /// <summary>
        /// Status change ids specific to the Workbench API.
        /// </summary>
        public const string StatusIdLoadingPerspective = "ixvivex.ui.workbench.status.loadingPerspective";
        /// <summary>
        /// Status change ids specific to the Workbench API.
        /// </summary>
        public const string StatusIdLoadedPerspective = "ixvivex.ui.workbench.status.loadedPerspective";
        /// <summary>
        /// Part id of the internal null part. Code can compare against it instead of passing null.
        /// </summary>
        public const string NullWorkbenchPartId = "Ixvivex.UI.Workbench.Internal.NullWorkbenchPart";

        /// <summary>
        /// Holds the default descriptors for interest implementation contributing to the extensions
        /// supported by the workbench.
        /// </summary>
        public static class Extensions
        {
            #region perspective constants

            /// <summary>
            /// Ids of the perspectives the workbench declares itself.
            /// </summary>
            public static class Perspectives
            {
                /// <summary>Describes an empty perspective</summary>
                public const string EmptyPerspective = "ixvivex.ui.workbench.emptyPerspective";

                /// <summary>Describes the default startup perspective</summary>
                public const string DefaultPerspective = "ixvivex.ui.workbench.startPerspective";
            }

            #endregion

            #region icon constants

            /// <summary>
            /// Resource names of icons shipped with the workbench.
            /// </summary>
            public static class Icons
            {
                /// <summary>A default icon that represents a keyboard.</summary>
                public const string Keyboard = "defaulticons.keyboard.png";

                /// <summary>A default icon that represents a magnifying glass over a keyboard.</summary>
                public const string KeyboardAdd = "defaulticons.keyboard_add.png";

                /// <summary>A default icon that represents a red X over a keyboard.</summary>
                public const string KeyboardDelete = "defaulticons.keyboard_delete.png";

                /// <summary>A default icon that represents a magnifying glass over a keyboard.</summary>
                public const string KeyboardMagnify = "defaulticons.keyboard_magnify.png";

                /// <summary>A default icon that represents a perspective</summary>
                public const string DefaultPerspective = "defaulticons.world.png";

                /// <summary>A default icon that represents help</summary>
                public const string Help = "defaulticons.help.png";
            }

            #endregion

            #region commands

            /// <summary>
            /// Extension ids of the workbench's built-in commands. These values are compile-time
            /// constants and are copied into every assembly that uses them, so changing one
            /// requires rebuilding all callers.
            /// </summary>
            public static class Commands
            {
                /// <summary>
                /// Extension id of the command that supports resetting the workbench's active perspective.
                /// </summary>
                public const string ResetPerspective = "ixvivex.ui.workbench.internal.commands.resetPerspective";

                /// <summary>
                /// Extension id of the built-in command for opening files.
                /// </summary>
                public const string OpenFileCommand = "ixvivex.ui.workbench.internal.openCommand";
            }

            #endregion

            #region dialogs

            /// <summary>
            /// Extension ids of dialogs the workbench looks up.
            /// </summary>
            public static class Dialogs
            {
                /// <summary>
                /// Well knwon dialog extension point id for classes implementing the <see cref="IProgressDialog"/>
                /// interface
                /// </summary>
                public const string ProgressDialog = "ixvivex.ui.winforms.dialogs.progress";

                /// <summary>
                /// Extension id of the dialog for choosing a view.
                /// </summary>
                public const string ViewSelectionDialog = "ixvivex.ui.workbench.internal.dialogs.viewSelectionDialog";
            }

            #endregion

            #region behaviors

            /// <summary>
            /// Ids of behaviors that can be attached to functional action groups.
            /// </summary>
            public static class FunctionalActionGroupBehaviors
            {
                /// <summary>
                /// Radio behavior that raises <see cref="ToggleAction.Selected"/> events when the workbench context
                /// changes.
                /// </summary>
                public const string SyncWithSelectedTargetRadio = "ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.syncWithSelectedTargetRadio";

                /// <summary>
                /// Toggle behavior that raises <see cref="ToggleAction.Selected"/> events when the workbench context
                /// changes.
                /// </summary>
                public const string SyncWithSelectedTargetToggle = "ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.syncWithSelectedTargetToggle";
                
                /// <summary>
                /// Id of the asynchronous radio behavior.
                /// </summary>
                public const string AsyncRadio = "ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.asyncRadio";
            }

            #endregion

            #region factories

            /// <summary>
            /// Ids of the factories that create toolbar strips.
            /// </summary>
            public static class Factories
            {
                /// <summary>
                /// Extension point id of the widgetFactory extension that creates winform
                /// specific <see cref="IWidget">widgets</see>.
                /// </summary>
                public const string ToolStripFactory = "ixvivex.ui.workbench.toolStripFactory";

                /// <summary>
                /// Extension point id of the widgetFactory extension that creates <see cref="T:UI.Winforms.IControlWidget%60_2"/>
                /// and <see cref="T:UI.Winforms.IMenuWidget%60_2"/> widgets for dock panel suite tabs.
                /// </summary>
                public const string DockToolStripFactory = "ixvivex.ui.workbench.weifenLuoIntegration.dockToolStripFactory";
            }

            #endregion

            #region data links

            /// <summary>
            /// Ids of the data links that bind actions to specific kinds of tool strip items.
            /// </summary>
            public static class DataLinks
            {
                /// <summary>Action to combo box data link extension</summary>
                public const string ActionToComboBox = "ixvivex.ui.workbench.dataLinks.actionToComboBox";

                /// <summary>Action to drop down button data link extension</summary>
                public const string ActionToDropDownButton = "ixvivex.ui.workbench.dataLinks.actionToDropDownButton";

                /// <summary>
                /// Extension point id of action to split drop down button data link extension
                /// </summary>
                public const string ActionToSplitDropDownButton = "ixvivex.ui.workbench.dataLinks.actionToSplitDropDownButton";

                /// <summary>Action to button data link extension</summary>
                public const string ActionToButton = "ixvivex.ui.workbench.dataLinks.actionToButton";

                /// <summary>Action to menu data link extension</summary>
                public const string ActionToMenu = "ixvivex.ui.workbench.dataLinks.actionToMenu";

                /// <summary>Action to split button data link extension</summary>
                public const string ActionToSplitButton = "ixvivex.ui.workbench.dataLinks.actionToSplitButton";

                /// <summary>Action to toggle button data link extension</summary>
                public const string ActionToToggleButton = "ixvivex.ui.workbench.dataLinks.actionToToggleButton";

                /// <summary>Action to toggle button with menu data link extension</summary>
                public const string ActionToToggleButtonWithMenu = "ixvivex.ui.workbench.dataLinks.actionToToggleButton.withMenu";
            }

            #endregion

            #region preference stores

            /// <summary>
            /// Ids of the stores where key binding and perspective preferences are kept.
            /// </summary>
            public static class PreferenceStores
            {
                /// <summary>
                /// Well known extension id of the extension point
                /// where the key bindings perference store is configured.
                /// </summary>
                public const string KeyBindingPreferenceStore = "ixvivex.ui.workbench.internal.keyBindingPreferenceStore";

                /// <summary>
                /// Well known extension id of the extension point
                /// where the perspective perference store is configured.
                /// </summary>
                public const string PerspectivePreferenceStore = "ixvivex.ui.workbench.internal.perspectivePreferenceStore";
            }

            #endregion

            #region label decorators

            /// <summary>
            /// Ids of the hierarchy and label decorators this framework contributes. Each must
            /// equal the id its extension declares.
            /// </summary>
            public static class Decorators
            {
                /// <summary>
                /// Ids of the label decorators that are hard-contributed by this framework
                /// and not intend to be replaced by its consumer.
                /// </summary>
                public const string ViewCfg2Extension = "ixvivex.ui.workbench.internal.hierarchyDecorators.viewCfg2Extension";

                /// <summary>
                /// Maps toolbar configurations to their extensions in the hierarchy view.
                /// </summary>
                public const string ToolbarCfg2Extension = "ixvivex.ui.workbench.internal.hierarchyDecorators.toolbarCfg2Extension";

                /// <summary>
                /// Maps key binding configurations to their extensions in the hierarchy view.
                /// </summary>
                public const string KeyBindingCfg2Extension = "ixvivex.ui.workbench.internal.hierarchyDecorators.keyBindingCfg2Extension";

                /// <summary>
                /// Labels key binding configurations.
                /// </summary>
                public const string KeyBindingCfgLabeler = "ixvivex.ui.workbench.internal.labelDecorators.keyBindingCfgLabeler";

                /// <summary>
                /// Labels the key binding service.
                /// </summary>
                public const string KeyBindingServiceLabeler = "ixvivex.ui.workbench.internal.labelDecorators.keyBindingServiceLabeler";

                /// <summary>
                /// A value of this type is used as prefix for views that use the
                /// <see cref="HierarchyDecoratorAttribute">hierarchy decorator attribute</see>.
                /// </summary>
                public const string WorkbenchWindowLabelerStartSubstring = "ixvivex.ui.workbench.window.labeler.";

                /// <summary>
                /// Labeler used for workbench windows by default.
                /// </summary>
                public const string DefaultWorkbenchWindowLabeler = "ixvivex.ui.workbench.internal.labelDecorators.defaultWorkbenchWindowLabeler";

                /// <summary>
                /// Labels preference pages.
                /// </summary>
                public const string PreferencePageLabeler = "ixvivex.ui.workbench.internal.labelDecorators.preferencePageLabeler";

                /// <summary>
                /// Labels page layout providers.
                /// </summary>
                public const string PageLayoutProviderLabeler = "ixvivex.ui.workbench.internal.labelDecorators.pageLayoutProviderLabeler";

                /// <summary>
                /// Labels configuration elements. The spelling is part of the id, so it cannot
                /// change without changing the declaring extension too.
                /// </summary>
                public const string ConfigElementLabler = "ixvivex.ui.workbench.internal.labelDecorators.configElementLabler";

                /// <summary>
                /// This id sits outside the workbench prefix, so it must match the one that defines
                /// the preference page hierarchy.
                /// </summary>
                public const string PreferencePagesHierarchy = "ixvivex.preference.ui.hierarchy.preferencePages";
            }

            #endregion

            #region workbench services

            /// <summary>
            /// Extension ids under which workbench services are configured. Lookups by these ids
            /// fail if a declaration uses a different string.
            /// </summary>
            public static class Services
            {
                /// <summary>
                /// Well known extension id of the extension point
                /// where the page service is configured. <see cref="IPageService"/>.
                /// </summary>
                public const string PageService = "ixvivex.ui.workbench.pageService";

                /// <summary>
                /// Well known extension id of the extension point
                /// where the part registry is configured. <see cref="IPartRegistry"/>.
                /// </summary>
                public const string PartRegistry = "ixvivex.ui.workbench.partRegistry";

                /// <summary>
                /// Well known extension id of the extension point where the key binding
                /// service is configured. <see cref="IKeyBindingService"/>.
                /// </summary>
                public const string KeyBindingService = "ixvivex.ui.workbench.keyBindingService";

                /// <summary>
                /// Well known extension id of the extension point where the status bar service is configured.
                /// Consumers may subscribe to notifications for status changes.
                /// </summary>
                public const string StatusBarService = "ixvivex.ui.workbench.statusBarService";
                /// <summary>
                /// Extension id under which the help service is configured.
                /// </summary>
                public const string HelpService = "ixvivex.ui.workbench.helpService";

                /// <summary>
                /// This id uses a different prefix from the other service ids and must stay exactly
                /// as declared.
                /// </summary>
                public const string WorkbenchClosingService = "ixvivex.ui.internal.workbenchClosingService";
                /// <summary>
                /// Extension id of the service that refreshes views after undo and redo.
                /// </summary>
                public const string UndoRedoViewRefreshService = "ixvivex.ui.workbench.services.undoRedoViewRefresh";
            }

            #endregion

            #region page layout providers

            /// <summary>Extension id of the dock panel suite page layout provider implementation extension.</summary>
            public const string WeifenLuoPageLayoutProvider = "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider";

            #endregion
        }

        /// <summary>
        /// Extension points that are offered by the workbench by default. Consumers may plug-in their
        /// own extensions to these points to manipulate the appereance of the workbench instance.
        /// </summary>
        public static class Points
        {
            /// <summary>
            /// Extension point id of the views extension point. This extension point is used to register views
            /// with the IDE. <seealso cref="IViewPart"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string Views = "ixvivex.ui.workbench.views";

            /// <summary>
            /// Extension point id of the page layout provider extension point. This extension point is used to register
            /// page layout provider implementations with the IDE. <seealso cref="IPageLayoutProvider"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string PageLayoutProvider = "ixvivex.ui.workbench.pageLayoutProvider";

            /// <summary>
            /// Extension point id of the perspectives extension point. This extension point is used to
            /// register startup perspectives of an IDE at hand.<see cref="IPerspective"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string Perspectives = "ixvivex.ui.workbench.perspectives";

            /// <summary>
            /// Extension point id of the toolbars extension point. This extension point is used to register
            /// actionsets with a toolbar <see cref="ActionSet"/>.
            /// </summary>
            [Experimental("Still under development.")]
            public const string Toolbars = "ixvivex.ui.workbench.toolbars";

            /// <summary>
            /// Extension point id of the newItems extension point. This extension point is used to register
            /// new Items. <see cref="PerspectiveConfiguration"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string NewItems = "ixvivex.ui.workbench.newItems";

            /// <summary>
            /// Extension point id of the file suffixes extension point. This extension point is used to register
            /// file suffixes. <see cref="FileSuffixConfiguration"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string FileSuffixes = "ixvivex.ui.workbench.fileSuffixes";

            /// <summary>
            /// Extension point id of the key bindings extension point. This extension point is used to register
            /// key bindings. <see cref="KeyBindingConfiguration"/>
            /// </summary>
            [Experimental("Still under development.")]
            public const string KeyBindings = "ixvivex.ui.workbench.keyBindings";

            /// <summary>
            /// Extension point id of the logging views extension point. This extension point is used to provide information
            /// on different kinds of logging sinks.</summary>
            [Experimental("Still under development.")]
            public const string LogViews = "ixvivex.ui.workbench.internal.logViews";

            /// <summary>
            /// Actions run only on the first start of the workbench. Compare
            /// SettingNames.WorkbenchFirstLaunchValue.
            /// </summary>
            public const string WorkbenchFirstStartActions = "ixvivex.ui.workbench.workbenchFirstStartActions";

            /// <summary>
            /// Provides extensions of a workbench that are not depending on the workbench window
            /// being open - for example the creation of a restart task, that may occur before a windows
            /// is open.
            /// </summary>
            public const string WorkbenchStartActions = "ixvivex.ui.workbench.workbenchStartActions";
        }

        /// <summary>
        /// This class contains the names of setting items used by the workbench.
        /// </summary>
        public static class SettingNames
        {
            /// <summary>
            /// Item which indicates that the IDE was started for the first time.
            /// </summary>
            public const string WorkbenchFirstLaunchValue = "FirstLaunchIndicator";
        }
    }
}
