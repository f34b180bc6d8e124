/*
 * Typed identifier for process specifications, holding a Guid through the AggregateId base; each
 * ProcessSpecification factory call supplies a new random one.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProcessSpecificationId : AggregateId
    {
        public ProcessSpecificationId(Guid id)
            : base(id)
        {
        }
    }
}
