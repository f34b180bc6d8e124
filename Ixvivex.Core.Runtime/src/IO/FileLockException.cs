/*
 * Exception for failing to acquire a FileLock, with message, inner-exception and serialization
 * constructors; FileLock passes the underlying IOException as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime.IO
{
  public class FileLockException : Exception
  {
    public FileLockException(string message) : base(message)
    {
    }

    public FileLockException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public FileLockException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
    {
    }
  }
}
