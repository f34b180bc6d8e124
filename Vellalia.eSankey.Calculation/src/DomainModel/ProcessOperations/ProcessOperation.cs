/*
 * Abstract base for an operation stored against a process. It is serialized as a data contract
 * with Sum, Merge, Difference, Transform, Split, Automatic and Ignore registered as known
 * subtypes, so an instance of any of these can be read back through a base-typed member. It keeps
 * the operation type id, the target process and the specification direction, and can rewrite the
 * process reference when ids are remapped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Sum))]
    [KnownType(typeof(Merge))]
    [KnownType(typeof(Difference))]
	[KnownType(typeof(Transform))]
	[KnownType(typeof(Split))]
	[KnownType(typeof(Automatic))]
	[KnownType(typeof(Ignore))]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public abstract class ProcessOperation : IIdRelocatable
    {
        /// <summary>
        /// Leaves Direction at the default value of SpecificationDirection. Use the other overload
        /// to set it.
        /// </summary>
        protected ProcessOperation(ProcessOperationId id, ProcessId processId)
        {
            // The null check guards construction in code only. A data contract serializer does not
            // run this constructor when it deserializes.
            if (processId == null) throw new ArgumentNullException("processId");
            Id = id;
            ProcessId = processId;
        }

        protected ProcessOperation(ProcessOperationId id, ProcessId processId, SpecificationDirection direction)
        {
            if (processId == null) throw new ArgumentNullException("processId");
            Id = id;
            ProcessId = processId;
            Direction = direction;
        }

        /// <summary>
        /// The Name values fix the serialized element names, so renaming a property does not change
        /// the stored format.
        /// </summary>
        [DataMember(Name = "Id")]
        public ProcessOperationId Id { get; private set; }

        [DataMember(Name = "ProcessId")]
        public ProcessId ProcessId { get; private set; }

        /// <summary>
        /// Unlike Id and ProcessId, this has a public setter, so the direction can be changed after
        /// construction.
        /// </summary>
        [DataMember(Name = "Direction")]
        public SpecificationDirection Direction { get; set; }

        /// <summary>
        /// Only ProcessId is remapped, and Id is left as it is. If the process guid has no entry in
        /// the map, the reference stays unchanged. For example, a map {P1→P2} moves an operation on
        /// P1 to P2.
        /// </summary>
        public virtual void RelocateToMappedId(IDictionary<Guid, Guid> idMapping)
        {
            Guid mappedProcessId;
            if (idMapping.TryGetValue(ProcessId.Guid, out mappedProcessId))
                ProcessId = new ProcessId(mappedProcessId);
        }
    }
}
