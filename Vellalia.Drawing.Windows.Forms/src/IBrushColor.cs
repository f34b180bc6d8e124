/*
 * Describes a brush color that adds an optional hatch style and a hatch color to the base color
 * and produces a drawing brush from them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
namespace Vellalia.Drawing.Windows.Forms
{
    public interface IBrushColor : IColor, INotifyPropertyChanged, IXmlSerializable
    {
        #region Properties
        HatchStyle? Style
        {
            get; set;
        }
        Color HatchColor
        {
            get; set;
        }
        #endregion
        #region Methods
        Brush GetBrush();
        #endregion
    }
}
