namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Control help behaviour enumeration.
    /// </summary>
    public enum HelpBehaviour
    {
        /// <summary>
        /// Default control help behaviour.
        /// </summary>
        Default = 0,
        
        /// <summary>
        /// Enables developer to handle help for specific control or component in the event handler in the consumer code.
        /// </summary>
        HandleByControl = 1
    }
}
