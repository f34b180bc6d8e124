/*
 * Exception carrying a message, an optional inner exception and the StorageType concerned, which
 * stays readable through the StorageType property.
 */
using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    public class ProvideStorageConfigurationException : Exception
    {
        public ProvideStorageConfigurationException(StorageType storageType, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StorageType = storageType;
        }

        public StorageType StorageType { get; }
    }
}
