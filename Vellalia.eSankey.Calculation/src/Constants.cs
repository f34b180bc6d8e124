/*
 * Gathers the string constants for telemetry, grouped by area: commands, documents, dialogs, units
 * and calculation. Each area holds its event names and, where its events carry data, a nested Data
 * class with the strings used in that data. These are const strings, so their values are compiled
 * into the code that uses them, and a changed value reaches that code only once it is rebuilt.
 */
namespace Vellalia.eSankey.Calculation
{
    public static class Constants
    {
        public static class Telemetry
        {
            public static class Commands
            {
                public const string ProcessOperationEventName = "ProcessOperation";
                public const string SwitchedFromProcessOperationToAdvancedEventName = "SwitchedFromProcessOperationToAdvanced";
                public const string SelectedProcessOperationChangedEventName = "SelectedProcessOperationChanged";

                public static class Data
                {
                    /// <summary>
                    /// Holds the same text as Documents.Data.Save, but the two constants are
                    /// independent, so changing one leaves the other as it is.
                    /// </summary>
                    public const string Save = "save";
                    public const string SelectedOperation = "selectedOperation";
                    public const string Operation = "operation";
                    public const string Direction = "direction";
                }
            }

            public static class Documents
            {
                public const string DocumentEventName = "Document";
                public const string DocumentSchemaUpdateEventName = "DocumentSchemaUpdate";

                public static class Data
                {
                    public const string DocumentId = "documentId";
                    public const string Event = "event";
                    public const string Opened = "opened";
                    public const string Closed = "closed";
                    public const string Activated = "activated";
                    public const string Load = "load";
                    public const string Save = "save";
                    public const string UpdatedSchemaVersions = "updatedSchemaVersions";
                }
            }

            public static class Dialogs
            {
                public const string ContextSensetiveHelpRequestEventName = "ContextSensetiveHelpRequest";

                public static class Data
                {
                    /// <summary>
                    /// Starts with a capital letter, as does Messages under Calculation, while the
                    /// other data strings start in lower case; ordinary string comparison treats
                    /// the two casings as different.
                    /// </summary>
                    public const string DialogId = "DialogId";
                }
            }

            public static class Units
            {
                public const string UnitTypeMismatchEventName = "UnitTypeMismatch";
            }

            public static class Calculation
            {
                public const string CalculatedWithUnhandledErrorsEventName = "CalculatedWithUnhandledErrors";

                public static class Data
                {
                    public const string Messages = "Messages";
                }
            }
        }
    }
}
