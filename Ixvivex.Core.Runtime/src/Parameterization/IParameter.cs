namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// A named value passed to commands, actions and data links.
    /// </summary>
    public interface IParameter
    {
        string Id { get; }

        object Value { get; }

        /// <summary>
        /// Gets the value as string (<c>null</c> for a <c>null</c> value).
        /// </summary>
        string AsString { get; }

        string AsNonEmptyString();

        bool AsBool();

        bool TryGetValue<TValue>(out TValue value);

        bool TryGetValue(out bool value);

        TValue GetValue<TValue>();
    }
}
