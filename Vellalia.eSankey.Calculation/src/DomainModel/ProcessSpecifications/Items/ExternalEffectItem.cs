/*
 * Links a specification item id to an entry and an external effect, with a description. The base
 * Value is fixed at 0.0 by the constructor, so these items carry no amount of their own.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class ExternalEffectItem : SpecificationItem
	{
		public ExternalEffectItem(string id, EntryId entryId, ExternalEffect externalEffect, string description) : base(id, 0.0)
		{
			EntryId = entryId;
			Effect = externalEffect;
			Description = description;
		}

        /// <summary>
        /// RelocatableSpecification.Entry and the master-data scan both look up this id in an entry
        /// collection.
        /// </summary>
        [DataMember(Name = "EntryId")]
        public EntryId EntryId { get; private set; }
        [DataMember(Name = "Effect")]
        public ExternalEffect Effect { get; private set; }
        [DataMember(Name = "Description")]
        public string Description { get; private set; }
	}
}
