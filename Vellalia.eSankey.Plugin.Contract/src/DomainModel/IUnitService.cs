/*
 * Try-style unit lookups per document. A caller can go from a UnitTypeId to its basic unit or to
 * its unit ids, then resolve each UnitId with TryGetUnit.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IUnitService
    {
        bool TryGetUnitType(DocumentId documentId, UnitTypeId unitTypeId, out IUnitType unitType);
        bool TryGetBasicUnit(DocumentId documentId, UnitTypeId unitTypeId, out UnitId basicUnitId);
        bool TryGetUnits(DocumentId documentId, UnitTypeId unitTypeId, out IEnumerable<UnitId> units);
        bool TryGetUnit(DocumentId documentId, UnitId unitId, out IUnit unit);
    }
}
