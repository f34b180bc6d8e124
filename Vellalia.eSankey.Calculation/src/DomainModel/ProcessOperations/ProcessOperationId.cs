/*
 * A strongly typed Guid identifier for an operation type. It is serialized as a data contract with
 * an empty namespace.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
    [DataContract(Namespace = "")]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProcessOperationId : AggregateId
    {
        public ProcessOperationId(Guid id)
            : base(id)
        {
        }
    }
}
