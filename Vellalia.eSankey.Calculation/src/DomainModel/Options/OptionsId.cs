/*
 * Typed Guid identifier for an Options object, built on AggregateId and serialized as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
	[DataContract(Namespace = "")]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class OptionsId: AggregateId
	{
		public OptionsId(Guid id): base(id)
		{}
	}
}
