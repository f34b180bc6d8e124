namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// Which allocations of a transition are brought up to date.
    /// </summary>
    public enum AllocationUpdateType
    {
        /// <summary>
        /// The allocations of every variable that bears expenses, since one share changes the others.
        /// </summary>
        All
    }
}
