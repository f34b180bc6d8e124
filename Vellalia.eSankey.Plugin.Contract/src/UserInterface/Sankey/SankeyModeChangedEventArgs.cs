/*
 * Event data for a Sankey mode change in a document, in Changed and Changing variants that hold
 * the same three values: the DocumentId and the old and new mode strings.
 */
using System;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Sankey
{
    public class SankeyModeChangedEventArgs : EventArgs
    {
        public SankeyModeChangedEventArgs(DocumentId documentId, string oldValue, string newValue)
        {
            // Only the document id is checked; the old and new values may be null or equal, and
            // they are stored as given.
            DocumentId = documentId ?? throw new ArgumentNullException(nameof(documentId));
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DocumentId DocumentId { get; }
        public string OldValue { get; }
        public string NewValue { get; }
    }


    public class SankeyModeChangingEventArgs : EventArgs
    {
        public SankeyModeChangingEventArgs(DocumentId documentId, string oldValue, string newValue)
        {
            DocumentId = documentId ?? throw new ArgumentNullException(nameof(documentId));
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DocumentId DocumentId { get; }
        public string OldValue { get; }
        public string NewValue { get; }
    }
}
