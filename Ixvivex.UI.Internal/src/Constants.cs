namespace Ixvivex.UI.Internal
{
    /// <summary>
    /// Constants used internally.
    /// </summary>
    public static class Constants
    {
        public static class Bundle
        {
            /// <summary>
            /// Bundle id used when registering the behaviors in this assembly.
            /// </summary>
            public const string Id = "ixvivex.ui.internal";
        }

        public static class Extensions
        {
            /// <summary>
            /// Constants used throughout the help system.
            /// </summary>
            public static class HelpSystem
            {
                public static class HelpContextActivators
                {
                    /// <summary>
                    /// Id of the extension point grouping views that have help contexts associated with them.
                    /// </summary>
                    public const string View = "ixvivex.ui.internal.ua.help.helpContextActivators.view";

                    /// <summary>
                    /// Id of the extension point grouping controls that have help contexts associated with them.
                    /// </summary>
                    public const string Control = "ixvivex.ui.internal.ua.help.helpContextActivators.control";
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        public static class Globalization
        {
            /// <summary>
            /// Translation key for the name of the action service.
            /// </summary>
            public const string ActionServiceNameTranslationId = "{translate::ixvivex.ui.internal.actionService.name}";

            /// <summary>
            /// Translation key for the description of the action service.
            /// </summary>
            public const string ActionServiceDescriptionTranslationId = @"{translate::ixvivex.ui.internal.actionService.name}";

            /// <summary>
            /// Embedded resource name of (primary root) the language file.
            /// </summary>
            public const string LocalizationResourceName = "Ixvivex.UI.Internal.Bundle.xlf";
        }
    }
}
