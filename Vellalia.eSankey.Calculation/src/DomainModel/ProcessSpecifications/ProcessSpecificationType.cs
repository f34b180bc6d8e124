/*
 * Names the kinds of process specification as six base values, 0 to 5 in declaration order, plus
 * aliases that each reuse one of them. An alias compares equal to its base member, so a switch or
 * comparison cannot tell them apart.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum ProcessSpecificationType
    {
        /// <summary>
        /// Linear is 0 and so is the default. Unknown is 4 and Unspecified is 5.
        /// </summary>
        Linear,
        /// <summary>
        /// Implicit value 1; inserting a member above it renumbers this and every later base value.
        /// </summary>
        Parameterized_Linear,
        User_m_Defined_Functions,
        Connection,
        Unknown,
        Unspecified,
        // The same values under the names the calculation UI uses.
        Normal = Linear,
        /// <summary>
        /// With several names on one value, Enum.ToString may return any of them.
        /// </summary>
        NormalSpecification = Linear,
        Input = Linear,
        Process = Linear,
        LCI = Linear,
        MSA = Linear,
        Cost = Parameterized_Linear,
        Command = Parameterized_Linear,
        Arrow = User_m_Defined_Functions,
        LevelEqn = User_m_Defined_Functions,
        /// <summary>
        /// The ten aliases from here down all equal Connection, value 3.
        /// </summary>
        EntryAllocation = Connection,
        FunctionAllocation = Connection,
        ProcessWithoutFunctionCopyAll = Connection,
        InputEqualsOutput = Connection,
        OutputEqualsInput = Connection,
        Constant = Connection,
        DimensionlessNumber = Connection,
        CalculatedFromDefined = Connection,
        CalculatedByDimension = Connection,
        CalculatedFromRelation = Connection,
        Undefined = Unknown,
        AllocationSpecification = Unknown,
        ProcessWith1or2OutChangeInPhase = Unknown,
        ProcessWith1or2In = Unknown,
        /// <summary>
        /// Each alias from here down equals Unspecified, value 5.
        /// </summary>
        IndependentSplitProcess = Unspecified,
        Feed = Unspecified,
        Source = Unspecified,
        Sink = Unspecified,
        Storage = Unspecified
    }
}
