/*
 * Carries a message, an optional inner exception and the StorageType concerned;
 * FileHandlingViewModel.RunBusyAsync catches it and only logs it.
 */
using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    public class AuthenticationCancelledException : Exception
    {
        public AuthenticationCancelledException(StorageType storageType, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StorageType = storageType;
        }

        public StorageType StorageType { get; }
    }
}
