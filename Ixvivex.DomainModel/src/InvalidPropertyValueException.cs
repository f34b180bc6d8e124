/*
 * Signals an invalid property value, and offers the standard message and inner-exception
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.DomainModel
{
  [Serializable]
  public class InvalidPropertyValueException : Exception
  {
    public InvalidPropertyValueException() : base()
    {}

    public InvalidPropertyValueException(string message) : base(message)
    { }

    public InvalidPropertyValueException(string message, Exception innerException) : base(message, innerException)
    { }

    /// <summary>
    /// Rebuilds the exception from SerializationInfo when it is deserialized, as [Serializable]
    /// exceptions require.
    /// </summary>
    protected InvalidPropertyValueException(SerializationInfo info, StreamingContext context) : base(info, context)
    { }

  }
}
