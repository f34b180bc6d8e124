/*
 * Event data for loading a document: its id, a flag passed through unchanged, and a callback that
 * returns a stream for a given string id.
 */
using System;
using System.IO;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public class DocumentLoadEventArgs : EventArgs
    {
        private readonly Func<string, Stream> m_GetStream;

        /// <summary>
        /// Both reference arguments are checked up front, so DocumentId is never null and GetStream
        /// always has a callback to invoke.
        /// </summary>
        public DocumentLoadEventArgs(DocumentId documentId, Func<string, Stream> getStream, bool isNative)
        {
            if (documentId == null)
            {
                throw new ArgumentNullException(nameof(documentId));
            }
            if (getStream == null)
            {
                throw new ArgumentNullException(nameof(getStream));
            }

            DocumentId = documentId;
            IsNative = isNative;
            m_GetStream = getStream;
        }

        /// <summary>
        /// Each call runs the supplied callback again with the given id.
        /// </summary>
        public Stream GetStream(string id)
        {
            return m_GetStream(id);
        }

        public DocumentId DocumentId { get; }
        public bool IsNative { get; }
    }
}
