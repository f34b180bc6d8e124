using System;

namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Enumeration of bit flags for the Data string representation of a CompoundUnit/>
    /// </summary>
    [Flags]
    public enum DataStringFlags
    {
        /// <summary>
        /// Flag indicating nothing is set
        /// </summary>
        None = 0,
        /// <summary>
        /// Flag indicating that the unit should be as specified in the string rather than guessed
        /// </summary>
        ForceUnit = 1,
        /// <summary>
        /// Flag indicating that the maximum value of the range should be as specified in the string rather than guessed
        /// </summary>
        UseMaxBound = 2,
        /// <summary>
        /// Flag indicating  that the minimum value of the range should be as specified in the string rather than guessed
        /// </summary>
        UseMinBound = 4
    }
}
