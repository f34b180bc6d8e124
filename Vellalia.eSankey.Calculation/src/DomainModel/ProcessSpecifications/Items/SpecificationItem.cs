/*
 * Base for serialized specification items. It holds a string id and a double value that can only
 * be set through this constructor, since both setters are private.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public abstract class SpecificationItem
	{
		protected SpecificationItem(string id, double value)
		{
			Id = id;
			Value = value;
		}

        [DataMember(Name = "Id")]
        public string Id { get; private set; } // InOutID, ParameterID

        [DataMember(Name = "Value")]
        public double Value { get; private set; }
	}
}
