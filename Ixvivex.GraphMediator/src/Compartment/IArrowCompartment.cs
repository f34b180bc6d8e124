using System;
using System.Drawing;

namespace Ixvivex.GraphMediator.Compartment
{
    /// <summary>
    /// Selects which way a half-triangle arrow compartment is drawn; see the Direction property.
    /// </summary>
    public enum ArrowCompartmentDirection {
        Normal,
        Reverse
    }

    /// <summary>
    /// Arrow compartments are compared through IComparable, so ordering between compartments
    /// depends on the implementation.
    /// </summary>
    public interface IArrowCompartment : ICompartment, IComparable, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The count argument gives how many of the points to use.
        /// </summary>
        void SetPolygon(PointF[] points, int count);
        PointF[] GetPoints();

        /// <summary>
        /// For half triangles. An enum that determines if the triangle is flat on the end or pointy. 
        /// </summary>
        ArrowCompartmentDirection Direction { get; set; }

        /// <summary>
        /// If true, the value of the compartment is positive
        /// </summary>
        bool HasPositiveValue { get; }

        /// <summary>
        /// If true, the value of the compartment is negative
        /// </summary>
        bool HasNegativeValue { get; }
    }
}
