/*
 * A key for one item of a process specification, created through New. Two keys are equal when
 * their process ids are equal and their item ids match ignoring case, so "A1" and "a1" name the
 * same item.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// Names one item of a process specification: the process and the item's id.
    /// </summary>
    public class ProcessItemId : IEquatable<ProcessItemId>
    {
        private ProcessItemId(ProcessId processId, string itemId)
        {
            ProcessId = processId ?? throw new ArgumentNullException(nameof(processId));
            // A null item id becomes empty, so Equals and GetHashCode need no null check.
            ItemId = itemId ?? string.Empty;
        }

        public static ProcessItemId New(ProcessId processId, string itemId)
        {
            return new ProcessItemId(processId, itemId);
        }

        public ProcessId ProcessId { get; }
        public string ItemId { get; }

        public bool Equals(ProcessItemId other)
        {
            return !(other is null) && ProcessId.Equals(other.ProcessId) &&
                   string.Equals(ItemId, other.ItemId, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProcessItemId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the upper-invariant form, so item ids that differ only in letter case
                // hash alike. The factor 31 mixes the two parts, and unchecked lets the product
                // wrap instead of throwing.
                return ProcessId.GetHashCode() * 31 + ItemId.ToUpperInvariant().GetHashCode();
            }
        }
    }
}
