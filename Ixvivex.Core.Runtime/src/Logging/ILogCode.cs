namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// The code of a diagnostic message: an identifier with a severity.
    /// </summary>
    public interface ILogCode
    {
        string Identifier { get; }

        Severity Severity { get; }

        string Context { get; }
    }
}
