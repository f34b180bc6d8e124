using System.Drawing;

namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Interface for all compartments defining common properties.
    /// </summary>
    public interface ICompartment
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// This is the brush used to fill the compartment.
        /// </summary>
        Brush Color { get; }

        bool Visible { get; }

        /// <summary>
        /// This flag marks the compartment as cut off.
        /// </summary>
        bool IsCutOff { get; }

        string Text { get; }
    }
}
