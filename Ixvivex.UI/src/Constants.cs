/*
 * Gathers the string identifiers the UI layer shares: service ids, dialog extension ids, help keys
 * and parameter names, extension ids and extension point ids, grouped into nested static classes
 * by area. Each one is a const, so its value is compiled into every assembly that reads it, and a
 * changed value reaches that assembly only after it is rebuilt. Every dotted id here starts with
 * the Bundles.API value, and several groups share a longer prefix with the point or service they
 * belong to, so renaming a prefix means changing all of its members together.
 */
namespace Ixvivex.UI
{
    public static class Constants
	{
		public const string WorkbenchMainMenuId = "ixvivex.ui.workbench.mainMenu";
		/// <summary>
		/// A bare parameter name rather than a dotted id, like the other parameter names in this
		/// class.
		/// </summary>
		public const string SelectionParameterName = "selection";
        public const string ActionServiceId = "ixvivex.ui.actionService";
        public const string UndoRedoActionUpdaterService = "ixvivex.ui.services.undoRedoActionUpdater";
		public const string DialogFactoryId = "ixvivex.ui.dialogFactory";
		public const string SelectionServiceId = "ixvivex.ui.selectionService";
		public const string IconResourceServiceId = "ixvivex.ui.iconResourceService";
		/// <summary>
		/// Holds the same string as WorkbenchMainMenuId, so both constants match the same id.
		/// </summary>
		public const string WorkbenchActionContributionId = "ixvivex.ui.workbench.mainMenu";
		public const string DefaultOpenFileDialogAdapterId = "ixvivex.ui.defaultOpenFileDialogAdapter";
		public const string DefaultSaveFileDialogAdapterId = "ixvivex.ui.defaultSaveFileDialogAdapter";
		public const string DefaultContentProviderId = "ixvivex.ui.defaultContentProvider";
        /// <summary>
        /// Shares the "ixvivex.ui.internal.hierarchyDecorators" prefix with the ids in
        /// Extensions.Decorators.
        /// </summary>
        public const string Action2Service = "ixvivex.ui.internal.hierarchyDecorators.action2service";
        /// <summary>
        /// The type name and the element name differ only in the case of their first letter, so
        /// only a case-sensitive comparison tells them apart.
        /// </summary>
        public const string EditorContainerAssociationXmlTypeName = "EditorContainerAssociation";
		public const string EditorContainerAssociationXmlElementName = "editorContainerAssociation";

		/// <summary>
		/// The dialog ids below all sit under the "ixvivex.ui.workbench.internal.dialogs" prefix
		/// and are the extension ids passed to the dialog factory when creating dialogs.
		/// </summary>
		public const string ColorDialog = "ixvivex.ui.workbench.internal.dialogs.colorDialog";
		public const string SaveFileDialog = "ixvivex.ui.workbench.internal.dialogs.saveFileDialog";
		public const string OpenFileDialog = "ixvivex.ui.workbench.internal.dialogs.openFileDialog";
		public const string FontDialog = "ixvivex.ui.workbench.internal.dialogs.fontDialog";
		public const string SelectDirectoryDialog = "ixvivex.ui.workbench.internal.dialogs.selectDirectoryDialog";
		public const string TextInputDialog = "ixvivex.ui.workbench.internal.dialogs.textInputDialog";
		public const string MessageDialog = "ixvivex.ui.workbench.internal.dialogs.messageDialog";
		public const string DetailedMessageDialog = "ixvivex.ui.workbench.internal.dialogs.detailedMessageDialog";
		public const string Dialog = "ixvivex.ui.workbench.internal.dialogs.dialog";
		public const string ListSelectionDialog = "ixvivex.ui.workbench.internal.dialogs.listSelectionDialog";
		public const string InternetLinkDialog = "ixvivex.ui.workbench.internal.dialogs.internetLinkDialog";
		public const string CheckedListSelectionDialog = "ixvivex.ui.workbench.internal.dialogs.checkedListSelectionDialog";
		public const string DoubleListDialog = "ixvivex.ui.workbench.internal.dialogs.doubleListDialog";
        public const string MessageBoxDialog = "ixvivex.ui.workbench.internal.dialogs.messageBoxDialog";

        public const string DialogAdapterId = "ixvivex.ui.dialogControlAdapter";

        /// <summary>
        /// Sits under the Bundles.Internal prefix, like Action2Service and the ids in
        /// Extensions.Decorators.
        /// </summary>
        public const string IconLabelDecorator = "ixvivex.ui.internal.labelDecorator.icon";

        /// <summary>
        /// A constant that is used as a parameter for executing commands.
        /// It should makes it possible to suppress progress messages.
        /// </summary>
        public const string SuppressProgressMessagesParameter = "suppressProgressMessages";

		/// <summary>
		/// API is the leading segment pair of every dotted id in this class, and Internal is the
		/// prefix of Action2Service, IconLabelDecorator and the Extensions.Decorators ids.
		/// </summary>
		public static class Bundles
		{
			public const string API = "ixvivex.ui";
		    public const string Internal = "ixvivex.ui.internal";

		}

		public static class UA
		{
			public static class Help
			{
			    /// <summary>
			    /// Each of the three help context types has a matching default context id below,
			    /// built as ixvivex.ui.workbench, then the kind of context, then a default segment;
			    /// for example, F1HelpContextType pairs with the id ending in
			    /// f1HelpContext.default.
			    /// </summary>
			    public const string F1HelpContextType = "ixvivex.ui.workbench.f1HelpContextType";
			    public const string ToolTipHelpContextType = "ixvivex.ui.workbench.toolTipHelpContextType";
                public const string DynamicHelpContextType = "ixvivex.ui.workbench.dynamicHelpContextType";
                public const string DefaultF1HelpContextId = "ixvivex.ui.workbench.f1HelpContext.default";
				public const string DefaultToolTipHelpContextId = "ixvivex.ui.workbench.toolTipHelpContext.default";
                public const string DefaultDynamicHelpContextId = "ixvivex.ui.workbench.dynamicHelpContext.default";
                /// <summary>
                /// The first holds the name of a setting and the second the default folder name
                /// "help", so the two are not interchangeable.
                /// </summary>
                public const string DefaultHelpFolderSettingsName = "HelpFolder";
				public const string DefaultHelpFolder = "help";

                /// <summary>
                /// Both extensions include the leading dot, so they are appended directly to a base
                /// name: "guide" plus ChmHelpFileExtension gives "guide.chm".
                /// </summary>
                public const string ChmHelpFileExtension = ".chm";
				public const string HelpIdListFileExtension = ".id";
				public const string ChmHelpIdParameter = "ChmHelpId";
				public const string ChmHelpFileParameter = "ChmHelpFile";
				public const string HtmlHelpContentParameter = "HtmlHelpContent";
			    public const string HelpFocusedWidgetParameter = "HelpFocusedWidget";
			    /// <summary>
			    /// The key's value is WpfMouseDownSource, not the constant's name, so callers must
			    /// use the constant rather than typing its name.
			    /// </summary>
			    public const string WpfInputSourceParameter = "WpfMouseDownSource";

				public static class KeyBindings
				{
                    /// <summary>
                    /// The command id sits under ixvivex.ui.ua.help.commands, apart from the
                    /// workbench help ids above.
                    /// </summary>
                    public const string ShowContextualHelpId = "ixvivex.ui.ua.help.commands.showContextualHelp";
				}
			}
		}

		public static class Extensions
		{
            public const string MultiEditableObjectFactory = "ixvivex.ui.multiEditableObjectFactory";
            public const string DragDropService = "ixvivex.ui.dragDrop.service";
			public const string NetworkPathAlerter = "ixvivex.ui.networkPathAlerter";

			public static class Actions
			{
				/// <summary>
				/// Undo and Redo are under ixvivex.ui.workbench.actions, which is a different
				/// prefix from Points.Actions.
				/// </summary>
				public const string Undo = "ixvivex.ui.workbench.actions.undo";
				public const string Redo = "ixvivex.ui.workbench.actions.redo";
			}

			public static class DataBinding
			{
				public static class DataProviders
				{
					public const string Action = "ixvivex.ui.dataBinding.dataProviders.action";
				}
			}

            public static class Decorators
			{
                /// <summary>
                /// All four ids share the ixvivex.ui.internal.hierarchyDecorators prefix, which
                /// Action2Service uses too.
                /// </summary>
                public const string IconCfg2Extension = "ixvivex.ui.internal.hierarchyDecorators.iconCfg2Extension";
                public const string Action2Extension = "ixvivex.ui.internal.hierarchyDecorators.action2extension";
                public const string ActionToAction = "ixvivex.ui.internal.hierarchyDecorators.actionToAction";
			    public const string ActionConfigurationToParentActionConfiguration =
			        "ixvivex.ui.internal.hierarchyDecorators.actionConfigurationToParentActionConfiguration";
			}

			/// <summary>
			/// Both behavior ids add one segment to the value of
			/// Points.FunctionalActionGroupBehavior; for example, Void appends ".void" to it.
			/// </summary>
			public static class FunctionalActionGroupBehaviors
			{
				public const string Void = "ixvivex.ui.actions.functionalActionGroups.behaviors.void";
                public const string SyncRadio = "ixvivex.ui.actions.functionalActionGroups.behaviors.syncRadio";
            }

			public static class HelpSystem
			{
				public static class Compounds
				{
					public const string Default = "ixvivex.ui.ua.help.configurations.default";
				}

				public static class Presenters
				{
					public const string HelpDisplays = "ixvivex.ui.ua.help.presenters.helpDisplays";
				}

				public static class Providers
				{
					/// <summary>
					/// The three provider ids share the ixvivex.ui.ua.help.providers prefix and
					/// differ only in their last segment.
					/// </summary>
					public const string ToolTip = "ixvivex.ui.ua.help.providers.toolTip";
					public const string Html = "ixvivex.ui.ua.help.providers.html";
					public const string Chm = "ixvivex.ui.ua.help.providers.chm";
				}
			}

			public static class MultiEditableObjectBuilders
			{
			    public const string ContentProvider = "ixvivex.ui.multiEditableObjectBuilders.contentProvider";
			}
		}

		public static class Points
		{
            public const string MultiEditableObjectBuilders = "ixvivex.ui.multiEditableObjectBuilders";

            /// <summary>
            /// Core resolves to Ixvivex.Core because the enclosing namespace is Ixvivex.UI, so the
            /// attribute needs no using directive.
            /// </summary>
            [Core.Runtime.CodeAnalysis.Experimental("The way of contributing to this extension point is likely to change in future.")]
            public const string Actions = "ixvivex.ui.actions";
            [Core.Runtime.CodeAnalysis.Experimental("The way of contributing to this extension point is likely to change in future.")]
            public const string FunctionalActionGroupBehavior = "ixvivex.ui.actions.functionalActionGroups.behaviors";

		    /// <summary>
		    /// This value matches the ExtensionContract string on IDialog.
		    /// </summary>
		    [Core.Runtime.CodeAnalysis.Experimental("Needs review.")]
            public const string Dialogs = "ixvivex.ui.dialogs";

		    [Core.Runtime.CodeAnalysis.Experimental("Needs review and probably improvements.")]
			public const string Icons = "ixvivex.ui.icons";

			[Core.Runtime.CodeAnalysis.Experimental("Needs review and rethinking.")]
			public const string EditorContainerAssociations = "ixvivex.ui.editors.containerAssociations";

			[Core.Runtime.CodeAnalysis.Experimental("Still under development.")]
			public const string PageContentProviders = "ixvivex.ui.pageContentProviders";

			public static class DragDrop
			{
				public const string DropHandlers = "ixvivex.ui.dragDrop.dropHandlers";
			}

			/// <summary>
			/// Every help point shares the "ixvivex.ui.ua.help" prefix with the help contributions
			/// in Extensions.HelpSystem.
			/// </summary>
			public static class HelpSystem
			{
				public const string HelpContextTypes = "ixvivex.ui.ua.help.helpContextTypes";
				public const string Providers = "ixvivex.ui.ua.help.helpProviders";
				public const string Presenters = "ixvivex.ui.ua.help.helpPresenters";
				public const string HelpContextActivators = "ixvivex.ui.ua.help.helpContextActivators";
				public const string HelpContexts = "ixvivex.ui.ua.help.helpContexts";
			}

		}
	}
}
