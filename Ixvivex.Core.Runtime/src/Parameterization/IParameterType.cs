namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// The type of a command's return value.
    /// </summary>
    public interface IParameterType
    {
    }
}
