/*
 * Describes a pen color that adds a width, an optional dash style and an optional dash cap, and
 * produces a drawing pen from these settings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
namespace Vellalia.Drawing.Windows.Forms
{
    public interface IPenColor : IColor, INotifyPropertyChanged, IXmlSerializable
    {
        #region Properties
        float Width { set; get; }
        DashStyle? Style { set; get; }
        DashCap? DashCap { set; get; }
        #endregion

        #region Methods
        Pen GetPen();
        #endregion
    }
}
