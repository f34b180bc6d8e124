/*
 * Wraps the closed document's id for the event; unlike the load and save args, it does not check
 * for null.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public class DocumentClosedEventArgs : EventArgs
    {
        public DocumentClosedEventArgs(DocumentId documentId)
        {
            DocumentId = documentId;
        }

        public DocumentId DocumentId { get; }
    }
}
