using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    /// <summary>
    /// Carries the checksum that the caller of SecureString has to pass.
    /// </summary>
    public class SecureStringFailureException : Exception
    {
        public SecureStringFailureException(string checkSum, string message)
            : base(message)
        {
            CheckSum = checkSum;
        }

        public string CheckSum { get; }
    }
}
