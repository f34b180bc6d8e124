using System;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// Names one flow of the net: an entry on an arrow. Equal arrow and entry give equal keys.
    /// </summary>
    public class ArrowEntry : IEquatable<ArrowEntry>
    {
        private ArrowEntry(ArrowId arrowId, EntryId entryId)
        {
            ArrowId = arrowId ?? throw new ArgumentNullException(nameof(arrowId));
            EntryId = entryId ?? throw new ArgumentNullException(nameof(entryId));
        }

        public static ArrowEntry New(ArrowId arrowId, EntryId entryId)
        {
            return new ArrowEntry(arrowId, entryId);
        }

        public ArrowId ArrowId { get; }
        public EntryId EntryId { get; }

        /// <summary>
        /// The Guid of the arrow the flow runs on.
        /// </summary>
        public Guid ElementGUID => ArrowId.Guid;

        public bool Equals(ArrowEntry other)
        {
            return !(other is null) && ArrowId.Equals(other.ArrowId) && EntryId.Equals(other.EntryId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ArrowEntry);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ArrowId.GetHashCode() * 31 + EntryId.GetHashCode();
            }
        }

        public override string ToString()
        {
            return ArrowId + "/" + EntryId;
        }
    }
}
