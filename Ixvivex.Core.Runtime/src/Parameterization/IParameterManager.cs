namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// Turns configured parameters into parameters.
    /// </summary>
    public interface IParameterManager
    {
        IParameter Convert(IParameterConfiguration configuration);

        IParameter[] Convert(IParameterConfiguration[] parameterConfigurations);
    }
}
