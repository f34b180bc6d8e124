/*
 * Holds the "DataSource" property name as a shared string constant.
 */
#region

#endregion

namespace Vellalia.Drawing.Windows.Forms
{
    internal class PropertyNameConsts
    {
        #region Fields (1)

        public const string cstDataSource = "DataSource";

        #endregion Fields
    }
}
