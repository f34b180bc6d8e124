/*
 * Exception carrying a message, an optional inner exception and the StorageType of the storage
 * concerned, readable through the StorageType property.
 */
using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationFailedException(StorageType storageType, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StorageType = storageType;
        }

        public StorageType StorageType { get; }
    }
}
