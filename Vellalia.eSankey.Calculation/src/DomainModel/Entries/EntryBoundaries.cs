using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    /// <summary>
    /// Each flag is a power of two so that flags can combine, for example Elementary | Costs is 5.
    /// None is 0 and never tests as set.
    /// </summary>
    [Flags]
    public enum EntryBoundaries
    {
        None = 0,
        Elementary = 1,
        InternalElementary = 2,
        Costs = 4,
        Unspecified = 8,
        // The same values under the names the calculation UI uses.
        AwareInput = Elementary,
        AwareOutput = InternalElementary,
        NonElementary = Costs,
        Mixed = Unspecified
    }
}
