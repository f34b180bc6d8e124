/*
 * Pairs a property id with a value for an input or output item, and offers a linear lookup over an
 * array of such pairs.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
    [DataContract(Namespace = "")]
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
    public struct PropertyItem
    {
        [DataMember(Name = "Id")]
        public PropertyId Id;
        [DataMember(Name = "Value")]
        public double Value;

        public PropertyItem(PropertyId id, double value)
        {
            Id = id;
            Value = value;
        }
	    /// <summary>
	    /// Returns the first item whose Id equals id under ==, or an item with a null Id and value
	    /// 0.0 when none matches. The array must not be null, because foreach over null throws.
	    /// </summary>
	    public static PropertyItem Find(PropertyItem[] properties, PropertyId id)
	    {
		    var res = new PropertyItem { Id = null, Value = 0.0 };
		    foreach (var i in properties)
		    {
			    if (i.Id == id)
			    {
				    res = i;
				    break;
			    }
		    }
		    return res;
	    }
    }
}
