/*
 * Declares a named parameter value with raw, string, non-empty string and boolean access, plus
 * typed try-get and get methods.
 */
namespace Vellalia.Common.Core.Runtime
{
    public interface IParameter
    {
        string Id { get; }
        object Value { get; }
        string AsString { get; }

        string AsNonEmptyString();
        bool AsBool();

        bool TryGetValue<TValue>(out TValue value);
        bool TryGetValue(out bool value);

        T GetValue<T>();
    }
}
