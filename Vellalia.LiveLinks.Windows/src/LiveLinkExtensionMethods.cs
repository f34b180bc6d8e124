using System;
using System.Drawing;

namespace Vellalia.LiveLinks.Windows
{
    /// <summary>Draw an image from different enumerations or types.</summary>
    public static class LiveLinkExtensionMethods
    {
        /// <summary>Converts a state to the corresponding live link picture.</summary>
        /// <param name="value">State to convert.</param>
        /// <returns>Live link picture</returns>
        public static Bitmap ToBitmap(this LiveLinkState value)
        {
            switch (value)
            {
                case LiveLinkState.NotLive:
                    return LiveLinkImages.LiveLinkNotLive;
                case LiveLinkState.Live:
                    return LiveLinkImages.LiveLinkGreen;
                case LiveLinkState.InvalidFloat:
                    return LiveLinkImages.LiveLinkInvalidFloat;
                case LiveLinkState.Broken:
                    return LiveLinkImages.LiveLinkBroken;
                // Unknown shares the broken picture, so the two states cannot be told apart by
                // their icon.
                case LiveLinkState.Unknown:
                    return LiveLinkImages.LiveLinkBroken;

                // An unlisted state falls back to the not-live picture instead of throwing.
                default:
                    return LiveLinkImages.LiveLinkNotLive;
            }
        }

        /// <summary>Converts a <see cref="LiveLinkUpdateMethod"/> value to the corresponding live link picture.</summary>
        /// <param name="value">Update method</param>
        /// <returns>Live link picture</returns>
        public static Bitmap ToBitmap(this LiveLinkUpdateMethod value)
        {
            switch (value)
            {
                case LiveLinkUpdateMethod.Auto:
                    return LiveLinkImages.LiveLinkBlue;
                case LiveLinkUpdateMethod.Manual:
                    return LiveLinkImages.LiveLinkManual;

                // Unlike the state overload, an unlisted update method throws rather than falling
                // back to a picture.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
