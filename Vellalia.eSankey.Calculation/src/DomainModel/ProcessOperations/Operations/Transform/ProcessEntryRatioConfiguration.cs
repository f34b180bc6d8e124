/*
 * Immutable process, entry and ratio value that TransformConfiguration collects; the builder
 * copies it into a ProcessEntryRatio and the converter reads it to build formulas.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    public class ProcessEntryRatioConfiguration
    {
        public ProcessEntryRatioConfiguration(ProcessId processId, EntryId entryId, double ratio)
        {
            ProcessId = processId;
            EntryId = entryId;
            Ratio = ratio;
        }

        public ProcessId ProcessId { get; }
        public EntryId EntryId { get; }
        public double Ratio { get; }
    }
}
