namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    /// <summary>
    /// class which holds the known parameter keys 
    /// </summary>
    public static class ActionParameterKeys
    {
        /// <summary>
        /// Keys into ActionParameterContainer. Note that the text of the Document key is
        /// documentId.
        /// </summary>
        public const string ProcessId = "processId";
        public const string Document = "documentId";
    }
}
