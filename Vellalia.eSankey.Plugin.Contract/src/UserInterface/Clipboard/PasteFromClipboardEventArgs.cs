/*
 * Event data for a paste request, carrying the target document, a Guid-to-Guid mapping and a
 * callback that opens a Stream by id. Each argument is required; documentId, then getStreamAction,
 * then idMapping are checked for null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Clipboard
{
    public class PasteFromClipboardEventArgs : EventArgs
    {
        private readonly Func<string, Stream> m_GetStreamAction;
        
        public PasteFromClipboardEventArgs(DocumentId documentId, IDictionary<Guid, Guid> idMapping, Func<string, Stream> getStreamAction)
        {
            if (documentId == null)
            {
                throw new ArgumentNullException(nameof(documentId));
            }

            if (getStreamAction == null)
            {
                throw new ArgumentNullException(nameof(getStreamAction));
            }

            if (idMapping == null)
            {
                throw new ArgumentNullException(nameof(idMapping));
            }
            
            m_GetStreamAction = getStreamAction;
            DocumentId = documentId;
            // The dictionary instance itself is exposed, so a handler that changes it changes what
            // every later reader sees.
            IdMapping = idMapping;
        }
        
        public DocumentId DocumentId { get; }
        public IDictionary<Guid, Guid> IdMapping { get; }

        /// <summary>
        /// Delegates straight to the callback, with no caching.
        /// </summary>
        public System.IO.Stream GetDataStream(string id)
        {
            return m_GetStreamAction(id);
        }
    }
}
