/*
 * Undo and redo bound to one DocumentId, with a Supported flag alongside them.
 */
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.UndoRedo
{
    public interface IPluginUndoRedo
    {
        bool Supported { get; }
        DocumentId DocumentId { get; }

        void Undo();
        void Redo();
    }
}
