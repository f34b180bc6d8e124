using System.Drawing;

using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Advanced.NullObjects {
    /// <summary>
    /// Null object for <see cref="IIconResourceService"/>.
    /// </summary>
    public sealed class NullIconResourceService : IIconResourceService {
        private static readonly NullIconResourceService m_Instance = new NullIconResourceService();

        /// <summary>
        /// Gets the instance of <see cref="NullIconResourceService"/>.
        /// </summary>
        public static NullIconResourceService Instance {
            get { return m_Instance; }
        }

        /// <summary>
        /// The private constructor keeps Instance as the only instance.
        /// </summary>
        private NullIconResourceService() {
        }

        #region IIconResourceService Members

        /// <summary>
        /// Always throws a <see cref="ComponentLookupException"/>.
        /// </summary>
        public Bitmap GetBitmap( string id ) {
            // The Get methods throw, while Contains and the Try methods report absence, so callers
            // should use the Try form when an icon may be missing.
            throw new ComponentLookupException( id );
        }

        /// <summary>
        /// Always throws a <see cref="ComponentLookupException"/>.
        /// </summary>
        public Icon GetIcon( string id ) {
            throw new ComponentLookupException( id );
        }

        /// <summary>
        /// Always throws a <see cref="ComponentLookupException"/>.
        /// </summary>
        public Image GetImage( string id ) {
            throw new ComponentLookupException( id );
        }

        /// <summary>
        /// Returns always <c>false</c>.
        /// </summary>
        public bool Contains( string iconId ) {
            return false;
        }

        /// <summary>
        /// Always returns <c>false</c>.
        /// </summary>
        public bool TryGetIcon( string iconId, out Icon icon ) {
            icon = null;
            return false;
        }

        /// <summary>
        /// Always returns <c>false</c>.
        /// </summary>
        public bool TryGetImage( string imageId, out Image image ) {
            image = null;
            return false;
        }

        /// <summary>
        /// Always returns <c>false</c>.
        /// </summary>
        public bool TryGetBitmap( string bitmapId, out Bitmap bitmap ) {
            bitmap = null;
            return false;
        }

        #endregion
    }
}
