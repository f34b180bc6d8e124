/*
 * Typed identifier for arrows, holding a Guid through the AggregateId base so arrow ids are told
 * apart from other ids by type.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ArrowId : AggregateId
    {
        public ArrowId(Guid guid)
            : base(guid)
        {
        }
    }
}
