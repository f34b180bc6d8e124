using System;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Tells the other panels that an input or output item was inserted, relinked or removed. A
    /// relink also carries the arrow the item was linked to before.
    /// </summary>
    public class InOutEventArgs : EventArgs
    {
        public InOutEventArgs(SpecificationSides side, object item, NodeUpdateModes mode)
        {
            Side = side;
            Item = item;
            Mode = mode;
        }

        public SpecificationSides Side { get; }

        public object Item { get; }

        public NodeUpdateModes Mode { get; }

        public ArrowId OldLinkGUID { get; set; }
    }

    /// <summary>
    /// Tells the panels that the type of the specification changed.
    /// </summary>
    public class ProcessSpecificationTypeEventArgs : EventArgs
    {
        public ProcessSpecificationTypeEventArgs(ProcessSpecificationType oldValue, ProcessSpecificationType newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ProcessSpecificationType OldValue { get; }

        public ProcessSpecificationType NewValue { get; }
    }
}
