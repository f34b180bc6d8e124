/*
 * Base for commands whose availability follows the undo/redo manager's state. ExecutableFor
 * answers from the subclass's IsExecutable and returns its NotExecutableMessage when that is
 * false. DoInitialize hooks the subclass's UndoRedoStateChanged to the manager's StateChanged
 * event.
 */
using System;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   public abstract class UndoRedoCommand : ExecutableDependingOnState
   {
      private readonly IUndoRedoManager m_UndoRedoManager;

      protected abstract String NotExecutableMessage { get; }
      protected abstract void UndoRedoStateChanged(Object sender, EventArgs e);

      #region C'tor
      protected UndoRedoCommand (IUndoRedoManager undoRedoManager)
      {
         // Null is rejected here, so subclasses can use UndoRedoManager without checking it.
         if (undoRedoManager == null)
         {
            throw new ArgumentNullException("undoRedoManager");
         }
         m_UndoRedoManager = undoRedoManager;
      }

      #endregion

      protected IUndoRedoManager UndoRedoManager
      {
         get { return m_UndoRedoManager; }
      }

      public override Boolean ExecutableFor(IExecutionArguments arguments, Boolean updateExecutableState,
                                            out String message)
      {
         if (IsExecutable())
         {
            message = String.Empty;
            return true;
         }
         message = NotExecutableMessage;
         return false;
      }

      /// <summary>
      /// Subclasses receive state-change notifications only after DoInitialize has run.
      /// </summary>
      public override void DoInitialize ()
      {
         m_UndoRedoManager.StateChanged += this.UndoRedoStateChanged;
        }
   }
}
