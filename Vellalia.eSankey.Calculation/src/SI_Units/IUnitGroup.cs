using System;

namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Interface representing the characteristics of a UnitGroup
    /// </summary>
    public interface IUnitGroup
    {
        /// <summary>
        /// The name of the unit group
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The unique Identified of the unit group
        /// </summary>
        Guid UUID { get; }
    }
}
