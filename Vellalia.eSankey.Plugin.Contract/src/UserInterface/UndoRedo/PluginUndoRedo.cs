/*
 * Undo/redo handle that a plugin returns for an action, binding a document id to two callbacks.
 * The private constructor limits creation to Create, which marks the handle supported, and
 * CreateNotSupported, which uses DocumentId.Empty and a no-op callback for both directions. Undo
 * and Redo each pass the stored DocumentId to their callback.
 */
using System;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.UndoRedo
{
    public class PluginUndoRedo : IPluginUndoRedo
    {
        public static IPluginUndoRedo Create(DocumentId documentId, Action<DocumentId> undo, Action<DocumentId> redo)
        {
            return new PluginUndoRedo(true, documentId, undo, redo);
        }

        public static IPluginUndoRedo CreateNotSupported()
        {
            return new PluginUndoRedo(false, DocumentId.Empty, EmptyAction, EmptyAction);
        }

        /// <summary>
        /// Matches Action&lt;DocumentId&gt;, so it can serve as both callbacks.
        /// </summary>
        private static void EmptyAction(DocumentId documentId)
        {
        }

        private readonly Action<DocumentId> m_Undo;
        private readonly Action<DocumentId> m_Redo;
        
        private PluginUndoRedo(bool supported, DocumentId documentId, Action<DocumentId> undo, Action<DocumentId> redo)
        {
            m_Undo = undo;
            m_Redo = redo;
            Supported = supported;
            DocumentId = documentId;
        }

        public bool Supported { get; }
        public DocumentId DocumentId { get; }
        
        public void Undo()
        {
            m_Undo(DocumentId);
        }

        public void Redo()
        {
            m_Redo(DocumentId);
        }
    }
}
