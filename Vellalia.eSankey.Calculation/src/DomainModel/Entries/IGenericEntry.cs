/*
 * An entry with a group name and two flags, AllEntryTypes and AllUnits.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface IGenericEntry : IEntry
    {
        string Group { get; }
        Boolean AllEntryTypes { get; }
        Boolean AllUnits { get; }
    }
}
