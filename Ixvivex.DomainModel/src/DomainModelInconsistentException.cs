/*
 * Signals a failed consistency validation of the domain model, and offers the standard message and
 * inner-exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Exception occured during consistency validation
  /// </summary>
  [Serializable]
  public class DomainModelInconsistentException : Exception
  {
    #region Construction

    public DomainModelInconsistentException() : base()
    {}

    public DomainModelInconsistentException(string message) : base(message)
    {}

   public DomainModelInconsistentException(string message, Exception innerException) : base(message, innerException)
   {}

    /// <summary>
    /// Rebuilds the exception from SerializationInfo when it is deserialized, as the [Serializable]
    /// pattern requires.
    /// </summary>
    protected DomainModelInconsistentException(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
   
    #endregion
  }
}
