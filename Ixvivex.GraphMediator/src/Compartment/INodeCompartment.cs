/*
 * Declares a compartment contract that adds three read-only extent values to the base compartment
 * members.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.GraphMediator.Compartment
{    
    /// <summary>
    /// Implementers must also supply Value, Color, Visible, IsCutOff and Text from ICompartment.
    /// </summary>
    public interface INodeCompartment : ICompartment, IComparable, INotifyPropertyChanged, IDisposable
    {
        double FixExtent { get; }
        double ProportionalExtentInput { get; }
        double ProportionalExtentOutput { get; }
    }
}
