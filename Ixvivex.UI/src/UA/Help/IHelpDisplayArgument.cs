namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Arguments telling a help display where to find help, locally or at an external URL.
    /// </summary>
    public interface IHelpDisplayArgument
    {
        /// <summary>
        /// Local anchor - subject, bookmark, index entry, or keyword value.
        /// </summary>
        string LocalAnchor { get; set; }

        /// <summary>
        /// The file name.
        /// A fully qualified path is recommended.
        /// If this value is null, HelpFile is used.
        /// </summary>
        string LocalFilename { get; set; }

        /// <summary>
        /// The external URL.
        /// </summary>
        string ExternalUrl { get; set; }
        
        /// <summary>
        /// The loaction of the help.
        /// </summary>
        HelpLocation Location { get; set; }
    }
}
