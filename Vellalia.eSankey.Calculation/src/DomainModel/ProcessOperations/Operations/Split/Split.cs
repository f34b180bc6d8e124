/*
 * Serializable record of a split on a process. Its ratios are kept in a private list that is
 * serialized under the name ProcessRatios.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Split : ProcessOperation
    {
        [DataMember(Name = "ProcessRatios")]
        private List<ProcessRatio> ProcessRatios { get; set; } = new List<ProcessRatio>();

        public Split(ProcessId processId, SpecificationDirection direction)
            : base(Operation.Id, processId, direction)
        {
        }

        public void AddProcessRatio(ProcessId processId, double ratio)
        {
            ProcessRatios.Add(new ProcessRatio(processId, ratio));
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list. Callers cannot add ratios except through
        /// AddProcessRatio, but they do see any ratios added later.
        /// </summary>
        public IEnumerable<ProcessRatio> GetRatios()
        {
            return new ReadOnlyCollection<ProcessRatio>(ProcessRatios);
        }

        /// <summary>
        /// The base ids are remapped first, then each ratio's process id.
        /// </summary>
        public override void RelocateToMappedId(IDictionary<Guid, Guid> idMapping)
        {
            base.RelocateToMappedId(idMapping);

            foreach (var arrow in ProcessRatios)
            {
                arrow.RelocateToMappedId(idMapping);
            }
        }
    }
}
