namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Decides which of several property descriptors of the same name is kept.
    /// </summary>
    public enum PropertyDescriptorMergeDecision
    {
        MostConcrete,
        MostAbstract,
        /// <summary>
        /// The descriptor declared last down the type hierarchy, i.e. the most concrete one.
        /// </summary>
        PreferNew = MostConcrete
    }
}
