/*
 * Exception whose message comes with the rejected file name in FileName; it takes no inner
 * exception.
 */
using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    public class InvalidFileNameException : Exception
    {
        public InvalidFileNameException(string fileName, string message)
            : base(message)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
