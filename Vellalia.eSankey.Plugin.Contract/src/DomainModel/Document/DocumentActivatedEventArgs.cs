/*
 * Wraps the activated document's id for the event; unlike the load and save args, it does not
 * check for null.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public class DocumentActivatedEventArgs : EventArgs
    {
        public DocumentActivatedEventArgs(DocumentId documentId)
        {
            DocumentId = documentId;
        }
        public DocumentId DocumentId { get; }
    }
}
