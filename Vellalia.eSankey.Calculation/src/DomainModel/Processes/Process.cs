/*
 * Holds a process's id, name and key and the ids of its incoming and outgoing arrows, all fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;

namespace Vellalia.eSankey.Calculation.DomainModel.Processes
{
    public class Process
    {
        public Process(ProcessId id, string name, IEnumerable<ArrowId> incomingArrowIds, IEnumerable<ArrowId> outgoingArrowIds, string key)
        {
            // The id and both arrow sequences must not be null, while the name and key may be
            // null, and empty arrow sequences are allowed.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            if (incomingArrowIds == null)
            {
                throw new ArgumentNullException(nameof(incomingArrowIds));
            }
            if (outgoingArrowIds == null)
            {
                throw new ArgumentNullException(nameof(outgoingArrowIds));
            }

            Id = id;
            Name = name;
            Key = key;
            // The sequences are stored as passed and are not copied, so every read enumerates the
            // caller's object.
            IncomingArrowIds = incomingArrowIds;
            OutgoingArrowIds = outgoingArrowIds;
        }

        public ProcessId Id { get; }
        public string Name { get; private set; }
        public string Key { get; private set; }
        public IEnumerable<ArrowId> IncomingArrowIds { get; private set; }
        public IEnumerable<ArrowId> OutgoingArrowIds { get; private set; }
    }
}
