using System.Drawing;
using Vellalia.LiveLinks.Windows.Properties;

namespace Vellalia.LiveLinks.Windows
{
    /// <summary>Provides a list of all images used in Live Link.</summary>
    public static class LiveLinkImages
    {
        /// <summary>Global live link.</summary>
        public static Bitmap LiveLinkGreen => Resources.LiveLinkStateGreen;

        /// <summary>Broken live link.</summary>
        public static Bitmap LiveLinkBroken => Resources.LiveLinkStateBrokenLink;

        /// <summary>Manual update.</summary>
        public static Bitmap LiveLinkManual => Resources.LiveLinkStateManual;

        ///<summary>Invalid live link, can't be updated.</summary>
        public static Bitmap LiveLinkInvalidFloat => Resources.LiveLinkStateInvalidFloat;

        /// <summary>Local live link.</summary>
        public static Bitmap LiveLinkBlue => Resources.LiveLinkStateBlue;

        /// <summary>Delete selection.</summary>
        public static Bitmap LiveLinkDelete => Resources.LiveLinkRemove;

        /// <summary>No live link.</summary>
        public static Bitmap LiveLinkNotLive => Resources.LiveLinkStateNotLive;

        /// <summary>Paste as Live Link.</summary>
        public static Bitmap LiveLinkPaste => Resources.LiveLinkPaste;

        /// <summary>Live Links properties.</summary>
        public static Bitmap LiveLinkProperties => Resources.LiveLinkProperties;

        /// <summary>Live link from another file.</summary>
        public static Bitmap LiveLinkYellow => Resources.LiveLinkStateYellow;

        /// <summary>Update Live Links.</summary>
        public static Bitmap LiveLinkUpdate => Resources.LiveLinkUpdate;

        /// <summary>Manage Live Links.</summary>
        public static Bitmap ManageLiveLinks => Resources.ManageLiveLinks;

        ///<summary>Open Live Links.</summary>
        public static Image OpenLiveLinks => Properties.Resources.LiveLinkOpenFiles;

        /// <summary>Open Live Links image, large version.</summary>
        public static Bitmap OpenLiveLinks24 => Resources.LiveLinkOpenFiles_large;

        /// <summary>Open manage Live Link image, large version.</summary>
        public static Bitmap ManageLiveLinks24 => Resources.ManageLiveLinks_large;

        /// <summary>Update Live Link image, large version.</summary>
        public static Bitmap LiveLinkUpdate24 => Resources.LiveLinkUpdate_large;
    }
}
