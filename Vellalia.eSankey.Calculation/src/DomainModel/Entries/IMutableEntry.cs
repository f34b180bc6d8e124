/*
 * An entry that can be changed in place: converted to Good, Bad or Neutral, given new boundaries,
 * or switched to or from read-only.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface IMutableEntry : IEntry
    {
        void ConvertToGood();
        void ConvertToBad();
        void ConvertToNeutral();

        void ChangeBoundary(EntryBoundaries boundaries);

        void UpdateReadOnlyState(bool readOnly);
    }
}
