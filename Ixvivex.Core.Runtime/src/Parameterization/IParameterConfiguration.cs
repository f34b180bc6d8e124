namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// The configured declaration of a parameter.
    /// </summary>
    public interface IParameterConfiguration
    {
        string Id { get; }

        string Name { get; }

        string Value { get; }

        string TypeId { get; }

        bool Optional { get; }
    }
}
