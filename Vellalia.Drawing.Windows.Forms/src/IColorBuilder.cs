/*
 * Declares one conversion from an IColor into an untyped object.
 */
using System.Drawing.Drawing2D;
namespace Vellalia.Drawing.Windows.Forms
{
    public interface IColorBuilder
    {
        #region Methods
        object BuildColor(IColor color);
        #endregion
    }
}
