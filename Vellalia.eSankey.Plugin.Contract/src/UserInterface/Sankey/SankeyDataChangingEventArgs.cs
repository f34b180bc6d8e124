/*
 * Event data carrying only a DocumentId, in a Changing and a Changed variant; both demand a
 * non-null id.
 */
using System;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Sankey
{
    public class SankeyDataChangingEventArgs: EventArgs
    {
        public SankeyDataChangingEventArgs(DocumentId documentId)
        {
            // The throw expression rejects null before assignment, so DocumentId is never null
            // afterwards.
            DocumentId = documentId ?? throw new ArgumentNullException(nameof(documentId));
        }

        public DocumentId DocumentId { get; }
    }

    public class SankeyDataChangedEventArgs : EventArgs
    {
        public SankeyDataChangedEventArgs(DocumentId documentId)
        {
            DocumentId = documentId ?? throw new ArgumentNullException(nameof(documentId));
        }

        public DocumentId DocumentId { get; }
    }
}
