/*
 * An arrow is an immutable link from a source process to a destination process, identified by an
 * ArrowId and carrying a name that is set once in the constructor.
 */
using System.Diagnostics.Contracts;

using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    public class Arrow
    {
        /// <summary>
        /// No argument is checked, so any of them may be stored as null.
        /// </summary>
        public Arrow(ArrowId id, ProcessId sourceNodeId, ProcessId destinationNode, string name)
        {
            this.Id = id;
            this.SourceNode = sourceNodeId;
            this.DestinationNode = destinationNode;
            this.Name = name;
        }

        public ArrowId Id { get; }
        public ProcessId SourceNode { get; }
        public ProcessId DestinationNode { get; }
        public string Name { get; }
    }
}
