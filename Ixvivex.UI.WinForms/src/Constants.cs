namespace Ixvivex.UI.WinForms
{
    /// <summary>
    /// Contants class for the WinForms implementation
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Bundle constants for the WinForms implementation
        /// </summary>
        public static class Bundles
        {
            /// <summary>
            /// Constants for the internal bundle defined in this projekt
            /// </summary>
            public const string Internal = "ixvivex.ui.winforms.internal";
        }

        /// <summary>
        /// Comonent constants for the WinForms implementation
        /// </summary>
        public static class Components 
        {
            /// <summary>
            /// Constats for the drag an drop controller component definition provided by Ixvivex.UI.WinForms
            /// </summary>                           
            public const string DragDropController = "ixvivex.ui.winforms.components.dragDropController";
            
        }

        /// <summary>
        /// Extensions constants for the WinForms UI implementation
        /// </summary>
        public static class Extensions
        {
            /// <summary>
            /// Identifier of the default application progress extension. Its prefix differs from
            /// the internal bundle, so lookups must use this exact value rather than one built from
            /// Constants.Bundles.Internal.
            /// </summary>
            public const string DefaultWinFormsApplicationProgress = "ixvivex.ui.winforms.internalwinForms.applicationProgress";

            /// <summary>
            /// Identifiers for the help system extensions, grouped by the part of help they
            /// provide.
            /// </summary>
            public static class HelpSystem
            {
                public static class Presenters 
                {
                    /// <summary>
                    /// Presenter that shows help as a tool tip; the id must match the one the
                    /// extension is registered under.
                    /// </summary>
                    public const string ToolTip = "ixvivex.ui.winforms.internal.ua.help.presenters.toolTip";
                    /// <summary>
                    /// Presenter that shows help from a compiled help file.
                    /// </summary>
                    public const string Chm = "ixvivex.ui.winforms.internal.ua.help.presenters.chm";
                }
            }
        }
        
        /// <summary>
        /// Defines constants used by the WinForms services
        /// </summary>
        public static class Services {

            /// <summary>
            /// Service id for IKeyFilterService. It does not share the ixvivex prefix of the other
            /// ids, so keep it unchanged where it is resolved.
            /// </summary>
            public const string KeyFilter = "emoinia.ui.winforms.services.keyFilter";
        }

    }
}
