using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
    /// <summary>
    /// Help display argument is used to transfer information about help messages to help displays.
    /// </summary>
    public class HelpDisplayArgument : IHelpDisplayArgument
    {
        #region Properties
        /// <summary>
        /// Gets or sets the local anchor
        /// </summary>
        /// <value>The value of the local anchor</value>
        public string LocalAnchor { get; set; }

        /// <summary>
        /// Gets or sets the local filename
        /// </summary>
        /// <value>The local filename</value>
        public string LocalFilename { get; set; }

        /// <summary>
        /// Gets or sets the external URL
        /// </summary>
        /// <value>The external URL.</value>
        public string ExternalUrl { get; set; }

        /// <summary>
        /// The kind of help location this argument refers to, set by whoever builds it.
        /// </summary>
        public HelpLocation Location { get; set; }
        #endregion
    }
}
