namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A named property with a textual value.
    /// </summary>
    public interface IProperty
    {
        string Name { get; }

        string Value { get; }

        bool TryConvertValue<T>(out T value);
    }
}
