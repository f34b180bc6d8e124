/*
 * Event data for saving a document: its id and a callback that returns a stream for each string id
 * a handler asks for.
 */
using System;
using System.IO;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public class DocumentSaveEventArgs : EventArgs
    {
        /// <summary>
        /// Null for either argument throws, so GetDataStream can call the callback without a check.
        /// </summary>
        public DocumentSaveEventArgs(DocumentId documentId, Func<string, Stream> getStreamAction)
        {
            if (documentId == null)
            {
                throw new ArgumentNullException(nameof(documentId));
            }

            if (getStreamAction == null)
            {
                throw new ArgumentNullException(nameof(getStreamAction));
            }

            m_GetStreamAction = getStreamAction;
            DocumentId = documentId;
        }

        public DocumentId DocumentId { get; }

        public Stream GetDataStream(string id)
        {
            return m_GetStreamAction(id);
        }

        private readonly Func<string, Stream> m_GetStreamAction;
    }
}
