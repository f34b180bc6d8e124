/*
 * Document lifecycle events a plugin can subscribe to, each carrying the affected DocumentId. The
 * load and save args also hand out streams by string id.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public interface IDocumentService
    {
        event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        event EventHandler<DocumentLoadEventArgs> DocumentLoad;
        event EventHandler<DocumentSaveEventArgs> DocumentSave;

        event EventHandler<DocumentActivatedEventArgs> DocumentActivated;

        void SetDocumentModified(DocumentId documentId);
    }
}
