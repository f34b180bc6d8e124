/*
 * An exception type that adds no data or behaviour of its own; every constructor passes its
 * arguments unchanged to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.DomainModel
{
   /// <summary>
   /// Serializable, with the private serialization constructor, so the exception can cross
   /// serialization boundaries.
   /// </summary>
   [Serializable]
   public class OutdatedReadOnlyConversationException : Exception
   {
      #region Constructors

      /// <summary>
      /// With no message given, Exception supplies its own default message text.
      /// </summary>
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

      /// <summary>
      /// Used during deserialization; the base constructor restores the message and inner exception
      /// from info.
      /// </summary>
      private OutdatedReadOnlyConversationException(SerializationInfo info,
                                                    StreamingContext context)
         : base(info, context)
      {
      }

      #endregion
   }
}
