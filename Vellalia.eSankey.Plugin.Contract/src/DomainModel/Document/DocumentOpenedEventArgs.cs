using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    /// <summary>
    /// Holds the id of the opened document. A null id is stored as it is.
    /// </summary>
    public class DocumentOpenedEventArgs : EventArgs
    {
        public DocumentOpenedEventArgs(DocumentId documentId)
        {
            DocumentId = documentId;
        }

        public DocumentId DocumentId { get; }
    }
}
