/*
 * Holds a static table from each MfcaMaterialGroupType to the fixed Guid of its group in
 * Constants.MfcaGroups.Id. GetGuid reads the table forward. TryGetGroupType searches it backward,
 * and MaterialGroupBuilder uses that to give a group built with a known Guid its type.
 */
using System;
using System.Collections.Generic;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Ties each MFCA group type to the one Guid its group carries in every project.
    /// </summary>
    public static class MaterialGroupGuidToGroupTypeMapper
    {
        /// <summary>
        /// All ten enum values have exactly one entry; the four loss subgroup Guids are left out,
        /// so they map to no type.
        /// </summary>
        private static readonly IDictionary<MfcaMaterialGroupType, Guid> m_GuidByGroupType = new Dictionary<MfcaMaterialGroupType, Guid>
            {
                { MfcaMaterialGroupType.RawAndAuxiliaryMaterials, Constants.MfcaGroups.Id.RawMaterials },
                { MfcaMaterialGroupType.IntermediateGoods, Constants.MfcaGroups.Id.Intermediates },
                { MfcaMaterialGroupType.Energy, Constants.MfcaGroups.Id.Energy },
                { MfcaMaterialGroupType.MaterialLosses, Constants.MfcaGroups.Id.MaterialLoss },
                { MfcaMaterialGroupType.Emission, Constants.MfcaGroups.Id.Emissions },
                { MfcaMaterialGroupType.Product, Constants.MfcaGroups.Id.Products },
                { MfcaMaterialGroupType.UnavoidableWaste, Constants.MfcaGroups.Id.UnavoidableWaste },
                { MfcaMaterialGroupType.WasteManagementCosts, Constants.MfcaGroups.Id.WasteManagementCost },
                { MfcaMaterialGroupType.EnergyCosts, Constants.MfcaGroups.Id.EnergyCost },
                { MfcaMaterialGroupType.SystemCosts, Constants.MfcaGroups.Id.SystemCost }
            };

        public static Guid GetGuid(MfcaMaterialGroupType groupType)
        {
            // The indexer throws KeyNotFoundException for a value outside the table, such as an
            // integer cast to the enum that is not one of its members.
            return m_GuidByGroupType[groupType];
        }

        /// <summary>
        /// Only the Guids of the table above have a group type; a loss subgroup's own Guid has none.
        /// </summary>
        internal static bool TryGetGroupType(Guid guid, out MfcaMaterialGroupType groupType)
        {
            // A linear scan over the ten pairs, since the table is keyed by type; the first pair
            // with an equal Guid is returned, and the ten Guids are distinct.
            foreach (KeyValuePair<MfcaMaterialGroupType, Guid> pair in m_GuidByGroupType)
            {
                if (pair.Value == guid)
                {
                    groupType = pair.Key;
                    return true;
                }
            }

            // On a miss the out value is the enum's first member, RawAndAuxiliaryMaterials, so
            // callers must check the return value.
            groupType = default(MfcaMaterialGroupType);
            return false;
        }
    }
}
