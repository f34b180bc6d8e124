using System;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// A failure of the source application or file that the operations report per link instead of
    /// letting it end the operation.
    /// </summary>
    public class LiveLinkException : Exception
    {
        public LiveLinkException(string message)
            : base(message)
        {
        }

        public LiveLinkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
