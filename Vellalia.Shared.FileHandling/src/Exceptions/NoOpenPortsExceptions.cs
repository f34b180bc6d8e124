using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    /// <summary>
    /// None of the local ports for the sign-in redirect could be opened; the last failure is kept
    /// as inner exception.
    /// </summary>
    public class NoOpenPortsExceptions : Exception
    {
        public NoOpenPortsExceptions(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
