using System.Drawing;

namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// This is the compartment type for arrows. It adds a width and a polygon outline to the common
    /// compartment properties.
    /// </summary>
    public interface IArrowCompartment : ICompartment
    {
        /// <summary>
        /// Gets the width.
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Sets the polygon of this compartment.
        /// </summary>
        /// <param name="points">The polygon points.</param>
        /// <param name="count">The number of points to use.</param>
        void SetPolygon(PointF[] points, int count);

        /// <summary>
        /// Gets the polygon points.
        /// </summary>
        PointF[] GetPoints();
    }
}
