/*
 * Struct grouping input arrows, output arrows and storage place ids; its lists are null until
 * assigned, and copies of the struct share the same lists.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public struct InterfaceElementCollection
    {
        public List<ArrowId> InputArrows;
        public List<ArrowId> OutputArrows;
        public List<ProcessId> StoragePlaces;
    }
}
