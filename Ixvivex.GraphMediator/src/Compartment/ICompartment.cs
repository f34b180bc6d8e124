using System;
using System.ComponentModel;
using System.Drawing;

namespace Ixvivex.GraphMediator.Compartment
{
    /// <summary>
    /// Object to resent a circle surface description on a graph.
    /// </summary>
    public interface ICompartment : IComparable, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The value of the compartment.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// The color used to display that compartment on a circle diagram.
        /// </summary>
        Brush Color { get; }

        /// <summary>
        /// The compartment is visible on a circle diagram.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// The compartment is big enough to display all its label 
        /// </summary>
        bool IsCutOff { get; }

        /// <summary>
        /// Display name (e.g. age cohort) of the compartment
        /// </summary>
        string Text { get; }
    }
}
