using System;
using System.Runtime.Serialization;

namespace Ixvivex.DomainModel
{
   /// <summary>
   /// Has no Serializable attribute, so the private serialization constructor is not used by
   /// standard runtime serialization of this type.
   /// </summary>
   public class OutdatedReadOnlyConversationException : Exception
   {
      #region Constructors

      public OutdatedReadOnlyConversationException()
      {
      }

      public OutdatedReadOnlyConversationException(string message)
         : base(message)
      {
      }

      public OutdatedReadOnlyConversationException(string message,
                                                   Exception innerException)
         : base(message,
                innerException)
      {
      }

      private OutdatedReadOnlyConversationException(SerializationInfo info,
                                                    StreamingContext context)
         : base(info, context)
      {
      }

      #endregion
   }
}
