using System;
using System.ComponentModel;

using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Units;

namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    /// <summary>
    /// Immutable class that holds calculated information about a flow on an arrow. It is a calculation product.
    /// </summary>
    public class Flow : IEquatable<Flow>
    {
        /// <summary>
        /// A flow represents an amount of material, energy or money that is measured on an arrow in a certain unit.
        /// </summary>
        /// <param name="value">Numeric value of the flow</param>
        /// <param name="flowType">Sub-type of the flow</param>
        /// <param name="entryId">Entry to which the flow belongs</param>
        /// <param name="arrowId">Arrow on which the flow is allocated to</param>
        /// <param name="unitId">Unit of the flow</param>
        public Flow(double value, FlowType flowType, EntryId entryId, ArrowId arrowId, UnitId unitId)
        {
            // All three ids are used by GetHashCode and ToString, so rejecting null here keeps
            // those from failing later.
            if (entryId == null)
            {
                throw new ArgumentNullException("entryId");
            }

            if (arrowId == null)
            {
                throw new ArgumentNullException("arrowId");
            }

            if (unitId == null)
            {
                throw new ArgumentNullException("unitId");
            }

            // Rejects casted integers that name no FlowType member, so every Flow carries a known
            // sub-type.
            if (!Enum.IsDefined(typeof(FlowType), flowType))
            {
                throw new InvalidEnumArgumentException("flowType", (int)flowType, typeof(FlowType));
            }

            this.Value = value;
            this.FlowType = flowType;
            this.EntryId = entryId;
            this.ArrowId = arrowId;
            this.UnitId = unitId;
        }

        public double Value { get; }
        public FlowType FlowType { get; }
        public EntryId EntryId { get; }
        public ArrowId ArrowId { get; }
        public UnitId UnitId { get; }

        public override string ToString()
        {
            return string.Format("{0}, Entry: {1}, Unit: {2} ({3})", this.Value, this.EntryId, this.UnitId, Enum.GetName(typeof(FlowType), this.FlowType));
        }

        /// <summary>
        /// Value equality over all five fields. Value is compared with double equality, so two
        /// flows that differ by rounding are unequal.
        /// </summary>
        public bool Equals(Flow other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Equals(this.Value, other.Value) &&
                Equals(this.FlowType, other.FlowType) &&
                Equals(this.EntryId, other.EntryId) &&
                Equals(this.ArrowId, other.ArrowId) &&
                Equals(this.UnitId, other.UnitId);
        }

        /// <summary>
        /// Overriden version of base.Equals, see <see cref="Equals(Flow)"/>.
        /// </summary>
        /// <param name="obj"><see cref="object"/> for comparison.</param>
        /// <returns>True if given object equals this Flow.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type check, so an instance of a derived type never equals a plain Flow even
            // with the same fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Flow)obj);
        }

        public override int GetHashCode()
        {
            // overflow allowed
            unchecked
            {
                // Combines the same five fields that Equals compares, so equal flows hash alike.
                // Multiplying by 31 may wrap around, which is harmless for a hash.
                var hash = 17;
                hash = hash * 31 + this.Value.GetHashCode();
                hash = hash * 31 + this.FlowType.GetHashCode();
                hash = hash * 31 + this.EntryId.GetHashCode();
                hash = hash * 31 + this.ArrowId.GetHashCode();
                hash = hash * 31 + this.UnitId.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Delegates to object.Equals, which handles null on either side before calling the
        /// overridden Equals.
        /// </summary>
        public static bool operator ==(Flow left, Flow right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Flow left, Flow right)
        {
            return !Equals(left, right);
        }
    }
}
