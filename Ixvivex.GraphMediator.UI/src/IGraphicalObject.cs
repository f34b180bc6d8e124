using System.ComponentModel;
using System.Drawing;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// An abstract model for a graphical object.
    /// </summary>
    public interface IGraphicalObject : IAdapter
    {
        /// <summary>
        /// Gets or sets the logical element attached to this graphical element.
        /// </summary>
        /// <value>The logical element.</value>
        object LogicalElement { get; set; }

        /// <summary>
        /// Gets or sets the bounds of this graphical element.
        /// </summary>
        [Category("Graphical Properties")]
        [LocalizableDisplayName(typeof(Ixvivex.GraphMediator.UI.Properties.Resources), "DisplayNameBounds")]
        [Description("The Location and Size of the graphical object")]
        [Browsable(true)]
        RectangleF Bounds { get; set; }

        /// <summary>
        /// Gets or sets the location of this graphical element.
        /// </summary>
        [Category("Graphical Properties")]
        [LocalizableDisplayName(typeof(Ixvivex.GraphMediator.UI.Properties.Resources), "DisplayNameLocation")]
        [Description("The Location of the graphical object")]
        [Browsable(true)]
        PointF Location { get; set; }

    }
}
