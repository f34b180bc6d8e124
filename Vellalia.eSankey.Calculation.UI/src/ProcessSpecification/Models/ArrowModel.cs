/*
 * Wraps a domain Arrow and passes its id and name through. It also holds the two process models
 * found for its ends, and GetWrappedObject returns the same arrow instance that was passed in.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// An arrow as the specification dialogs show it, with the processes at its ends.
    /// </summary>
    public class ArrowModel
    {
        private readonly Arrow m_Arrow;

        /// <summary>
        /// All three arguments are required, and a null one throws ArgumentNullException.
        /// </summary>
        public ArrowModel(Arrow arrow, ProcessModel sourceNode, ProcessModel destinationNode)
        {
            m_Arrow = arrow ?? throw new ArgumentNullException(nameof(arrow));
            SourceNode = sourceNode ?? throw new ArgumentNullException(nameof(sourceNode));
            DestinationNode = destinationNode ?? throw new ArgumentNullException(nameof(destinationNode));
        }

        public ArrowId Id => m_Arrow.Id;

        /// <summary>
        /// A null arrow name is shown as an empty string, so ToString never returns null.
        /// </summary>
        public string Name => m_Arrow.Name ?? string.Empty;

        public ProcessModel SourceNode { get; }

        public ProcessModel DestinationNode { get; }

        public Arrow GetWrappedObject()
        {
            return m_Arrow;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
