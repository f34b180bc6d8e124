namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// A parameter whose value can be changed.
    /// </summary>
    public interface IMutableParameter : IParameter
    {
        new object Value { get; set; }
    }
}
