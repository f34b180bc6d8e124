/*
 * Holds one allocation entry for the input or output side of a specification. Its id is a fresh
 * GUID string, and how its value is read depends on the allocation type.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class AllocationItem : SpecificationItem
	{
		/// <summary>
		/// Each instance gets a new GUID id, so two items built from the same arguments still have
		/// different ids.
		/// </summary>
		public AllocationItem(SpecificationSides side, AllocationType allocationType, double value) : base(System.Guid.NewGuid().ToString(), value)
		{
			Side = side;
			AllocationType = allocationType;
			Valid = true;
		}

        [DataMember(Name = "Type")]
		public AllocationType AllocationType { get; private set; }

		[DataMember(Name = "Valid")]
		public bool Valid { get; private set; }

		[DataMember(Name = "Side")]
		public SpecificationSides Side { get; private set; }

		public double Coefficient
		{
			get
			{
				// Only the two partitioning types expose Value as a coefficient. Any other type
				// reports -1.0; for example, value 0.4 with Avoided_Burden gives -1.0.
				if (AllocationType == AllocationType.Allocation_o_Partitioning_c_ || AllocationType == AllocationType.Cost_m_Based_Partitioning) return Value;
				else return -1.0;
			}
		}
	}
}
