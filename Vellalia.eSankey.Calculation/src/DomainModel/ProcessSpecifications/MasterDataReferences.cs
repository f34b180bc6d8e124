/*
 * Serializable record of which entries and properties a specification depends on, kept as two sets
 * of ids so each id appears at most once.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Runtime.Serialization;

using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class MasterDataReferences
    {
        /// <summary>
        /// The private setter means callers change the set's contents rather than replace it.
        /// </summary>
        [DataMember(Name = "Entries")]
        public HashSet<EntryId> Entries { get; private set; }

        [DataMember(Name = "Properties")]
        public HashSet<PropertyId> Properties { get; private set;}

        /// <summary>
        /// Both sets start empty rather than null.
        /// </summary>
        public MasterDataReferences()
        {
            this.Entries = new HashSet<EntryId>();
            this.Properties = new HashSet<PropertyId>();
        }
    }
}
