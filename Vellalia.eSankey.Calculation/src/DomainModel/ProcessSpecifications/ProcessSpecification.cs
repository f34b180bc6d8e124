/*
 * Holds the calculation specification of one process, or of a connection place with no process, as
 * a serializable object made of a data set and an interface. Instances come only from the two
 * factory methods, which assign a fresh random id and start with an empty RelocatableSpecification
 * and SpecificationInterface. After deserialization the same defaults are put back when those
 * members are missing. Relocation rewrites the process id and passes the id mapping on to every
 * input, output and the interface, so a copied specification can point at new ids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Runtime.Serialization;

using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(SpecificationInterface))]
    [KnownType(typeof(RelocatableSpecification))]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProcessSpecification : IProcessSpecification, IIdRelocatable
    {
        /// <summary>
        /// Chains to the id-only constructor first, so the id check and the default data set and
        /// interface are in place before the process id is checked and set.
        /// </summary>
        private ProcessSpecification(ProcessSpecificationId id, ProcessId processId)
            : this(id)
        {
            if (processId == null)
            {
                throw new ArgumentNullException("processId");
            }

            this.ProcessId = processId;
        }

        /// <summary>
        /// Called directly for connection places, which leaves ProcessId null.
        /// </summary>
        private ProcessSpecification(ProcessSpecificationId id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            this.Id = id;
            this.DataSet = new RelocatableSpecification();
            this.Interface = new SpecificationInterface();
        }

        /// <summary>
        /// Data contract deserialization does not run constructors, so without this hook a stream
        /// lacking Interface or LocalDataSet would leave them null, and IsSpecified and relocation
        /// would then throw.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (DataSet == null)
            {
                DataSet = new RelocatableSpecification();
            }

            if (Interface == null)
            {
                Interface = new SpecificationInterface();
            }
        }

        public static ProcessSpecification CreateForProcess(ProcessId processId)
        {
            if (processId == null)
            {
                throw new ArgumentNullException("processId");
            }

            // Each call gets a new Guid, so two specifications for the same process still have
            // different ids.
            return new ProcessSpecification(new ProcessSpecificationId(Guid.NewGuid()), processId);
        }

        public static ProcessSpecification CreateForConnectionPlace()
        {
            return new ProcessSpecification(new ProcessSpecificationId(Guid.NewGuid()));
        }


        [DataMember(Name = "Id")]
        public ProcessSpecificationId Id { get; private set; }

        [DataMember(Name = "ProcessId")]
        public ProcessId ProcessId { get; private set; }

        [DataMember(Name = "Interface")]
        public ISpecificationInterface Interface { get; private set; }

        [DataMember(Name = "LocalDataSet")]
        public ISpecificationDataSet DataSet { get; private set; }

        public bool Locked
        {
            get { return false; }
        }

        /// <summary>
        /// A specification counts as specified only when its type is neither Unknown nor
        /// Unspecified. ResetSpecification and ConvertToUnspecified in the domain service both make
        /// this false.
        /// </summary>
        public bool IsSpecified { get { return this.DataSet.ProcessSpecificationType != ProcessSpecificationType.Unknown && this.DataSet.ProcessSpecificationType != ProcessSpecificationType.Unspecified; } }

        private ISpecificationDataSet GetRemoteDataSet()
        {
            ISpecificationDataSet remote = null;

            return remote;
        }

        /// <summary>
        /// Check if the data set of the Process contains an avoided Burden.
        /// </summary>
        /// <returns>True if the Process contains an avoided Burden.</returns>
        public bool ContainsAvoidedBurden()
        {
            // Returns false when DataSet is null instead of throwing.
            return DataSet != null && DataSet.ContainsAvoidedBurden();
        }

        /// <summary>
        /// Explicit implementation, reachable only through IIdRelocatable. An id that is missing
        /// from the map is left unchanged: with a map {A→B}, ProcessId A becomes B, while ProcessId
        /// C stays C.
        /// </summary>
        void IIdRelocatable.RelocateToMappedId(IDictionary<Guid, Guid> idMapping)
        {
            Guid newProcessIdGuid;
            if (idMapping.TryGetValue(ProcessId.Guid, out newProcessIdGuid))
            {
                ProcessId = new ProcessId(newProcessIdGuid);
            }

            // Each input and output relocates its own ids with the same mapping.
            foreach (var input in DataSet.Inputs.Values)
            {
                input.RelocateToMappedId(idMapping);
            }

            foreach (var output in DataSet.Outputs.Values)
            {
                output.RelocateToMappedId(idMapping);
            }

            ((IIdRelocatable)Interface).RelocateToMappedId(idMapping);
        }
    }
}
