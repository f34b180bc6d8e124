/*
 * Serializable pair of a neighbouring process and its share in a split.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProcessRatio : IIdRelocatable
    {
        public ProcessRatio(ProcessId processId, double ratio)
        {
            ProcessId = processId;
            Ratio = ratio;
        }

        [DataMember(Name = "ProcessId")]
        public ProcessId ProcessId { get; private set; }

        [DataMember(Name = "Ratio")]
        public double Ratio { get; private set; }

        /// <summary>
        /// Replaces the process id only when the mapping contains its Guid; ids missing from the
        /// mapping are kept. The ratio never changes.
        /// </summary>
        public void RelocateToMappedId(IDictionary<Guid, Guid> idMapping)
        {
            if (idMapping.TryGetValue(ProcessId.Guid, out var processGuid))
            {
                ProcessId = new ProcessId(processGuid);
            }
        }
    }
}
