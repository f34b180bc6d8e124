namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Decides which of several property descriptors of the same name is kept.
    /// </summary>
    public enum PropertyDescriptorMergeDecision
    {
        MostConcrete,
        MostAbstract,
        PreferNew
    }
}
