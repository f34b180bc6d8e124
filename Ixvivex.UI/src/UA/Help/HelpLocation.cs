namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Help location enumeration.
    /// </summary>
    public enum HelpLocation
    {
        /// <summary>
        /// Local help location.
        /// </summary>
        Local = 0,
        
        /// <summary>
        /// External help location.
        /// </summary>
        External = 1
    }
}
