/*
 * Supplies a pass-through color builder.
 */
namespace Vellalia.Drawing.Windows.Forms.Default
{
    public class DefaultColorBuilder : IColorBuilder
    {
        #region IColorBuilder Members
        public object BuildColor(IColor color)
        {
            // Returns the same instance unchanged, so a null color yields null.
            return color;
        }
        #endregion
    }
}
