namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// A reference of a diagnostic message to the object it concerns.
    /// </summary>
    public interface ILogReference
    {
        string LogReferenceIdentifier { get; }

        string Group { get; }

        string LogReferenceText { get; }
    }
}
