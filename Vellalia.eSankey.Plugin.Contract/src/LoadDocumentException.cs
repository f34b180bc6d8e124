/*
 * Exception type for document loading failures, offering the usual message and inner-exception
 * constructors. The protected SerializationInfo constructor, together with [Serializable], lets
 * runtime serialization rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Plugin.Contract
{
    [Serializable]
    public class LoadDocumentException : Exception
    {
        public LoadDocumentException()
        {
        }

        public LoadDocumentException(string message) :
            base(message)
        {
        }

        public LoadDocumentException(string message, Exception inner) :
            base(message, inner)
        {
        }

        protected LoadDocumentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
