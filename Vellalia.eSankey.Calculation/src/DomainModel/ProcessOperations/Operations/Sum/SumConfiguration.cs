/*
 * Configuration for a sum on a process. EntryId is stored as given; ConvertSumToSpecification
 * binds it to the single arrow on the target side.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    public class SumConfiguration : ProcessOperationConfiguration
    {
        public EntryId EntryId { get; private set; }

        public SumConfiguration(ModelId modelId, ProcessId processId, EntryId entryId, SpecificationDirection direction) :
            base( modelId, processId, Operation.Id, direction )
        {
            EntryId = entryId;
        }
    }
}
