/*
 * Outcome of running an action: a success flag plus the undo/redo handle handed back to the
 * caller, both fixed at construction.
 */
using Vellalia.eSankey.Plugin.Contract.UserInterface.UndoRedo;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public class ActionResult 
    {
        public bool Succeeded { get; }

        public ActionResult(bool succeeded, IPluginUndoRedo undoRedo)
        {
            Succeeded = succeeded;
            UndoRedo = undoRedo;
        }

        public IPluginUndoRedo UndoRedo { get; }
    }
}
