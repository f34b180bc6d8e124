/*
 * Pairs an entry id with a numeric amount, serialized under the names Id and Value, for use in the
 * Components array of an input or output item.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
    [DataContract(Namespace = "")]
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
    public struct ComponentItem
    {
        [DataMember(Name = "Id")]
        public EntryId Id;
        [DataMember(Name = "Value")]
        public double Value;
        
        public ComponentItem(EntryId id, double value)
        {
            Id = id;
            Value = value;
        }

        /// <summary>
        /// Gives a placeholder with a null id and a NaN amount, which compares unequal to every
        /// number, zero included.
        /// </summary>
        public static ComponentItem New()
        {
            return new ComponentItem { Id = null, Value = double.NaN };
        }
    }
}
