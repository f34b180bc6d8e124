/*
 * Typed Guid identifier for properties, built on AggregateId and serialized as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
	[DataContract(Namespace = "")]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class PropertyId: AggregateId
	{
		public PropertyId(Guid id): base(id)
		{}
	}
}
