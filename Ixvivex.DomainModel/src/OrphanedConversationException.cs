/*
 * An exception type specific to orphaned conversations, with the usual empty, message and
 * inner-exception constructors. The Serializable attribute and the protected SerializationInfo
 * constructor let the exception be serialized and rebuilt on the receiving side.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.DomainModel
{
   [Serializable]
   public class OrphanedConversationException : Exception
   {
      #region Constructors

      public OrphanedConversationException()
      {
      }

      public OrphanedConversationException(string message)
         : base(message)
      {
      }

      public OrphanedConversationException(string message,
                                           Exception innerException)
         : base(message,
                innerException)
      {
      }

      // This constructor is needed for serialization.
      protected OrphanedConversationException(SerializationInfo info,
                                              StreamingContext context)
         : base(info, context)
      {
      }

      #endregion
   }
}
