/*
 * Holds a named numeric parameter of a specification with its unit and description. The id and
 * value live in the base class, and the id shares one uniqueness check with inputs, outputs,
 * stocks and other items.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class ParameterItem : SpecificationItem
	{
		public ParameterItem(string id, string name, double value, string unit, string description) : base(id, value)
		{
			Name = name;
			Unit = unit;
			Description = description;
		}

		[DataMember(Name = "Name")]
		public string Name { get; private set; }

		[DataMember(Name = "Unit")]
		public string Unit { get; private set; }

		[DataMember(Name = "Description")]
		public string Description { get; private set; }
	}
}
