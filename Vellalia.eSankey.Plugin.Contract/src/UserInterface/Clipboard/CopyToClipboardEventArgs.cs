/*
 * Event data for a copy request: the document, the selected processes and a callback that hands
 * out a Stream for a given id. All three are required, and they are checked for null in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Clipboard
{
    public class CopyToClipboardEventArgs : EventArgs
    {
        private readonly Func<string, Stream> m_GetStreamAction;

        public CopyToClipboardEventArgs(DocumentId documentId, IEnumerable<ProcessId> selectedProcesses, Func<string, Stream> getStreamAction)
        {
            if (documentId == null)
            {
                throw new ArgumentNullException(nameof(documentId));
            }

            if (selectedProcesses == null)
            {
                throw new ArgumentNullException(nameof(selectedProcesses));
            }

            if (getStreamAction == null)
            {
                throw new ArgumentNullException(nameof(getStreamAction));
            }

            m_GetStreamAction = getStreamAction;
            // The sequence is stored as passed, not copied, so a lazy query is re-run on each
            // enumeration.
            SelectedProcesses = selectedProcesses;
            DocumentId = documentId;
        }

        public DocumentId DocumentId { get; }
        public IEnumerable<ProcessId> SelectedProcesses { get; }
        /// <summary>
        /// Each call invokes the stored callback afresh; nothing is cached, so repeated calls with
        /// one id get whatever the callback returns each time.
        /// </summary>
        public Stream GetDataStream(string id)
        {
            return m_GetStreamAction(id);
        }
    }
}
