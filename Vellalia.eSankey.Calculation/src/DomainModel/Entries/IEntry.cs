/*
 * Read-only view of an entry that combines its identity, display data such as name and color, its
 * unit, and its type and boundary classification.
 */
using System;
using System.Drawing;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface IEntry
    {
        EntryId Id { get; }

        string Name { get; }

        string UnitName { get; }

        Units.UnitId UnitId { get; }

        string Identifier { get; }

        Color Color { get; }

        EntryType EntryType { get; }

        EntryBoundaries Boundary { get; }

        Boolean ReadOnly { get; }
    }
}
