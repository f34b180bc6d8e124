/*
 * Calls Undo on the undo/redo manager when it can undo, and reports changes in that ability as
 * executable-state changes tagged undo.
 */
using System;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that can undo some other action (typically an undo-able command or operation).
   /// </summary>
   [SupportsUndoRedo(false)]
   [SupportsExecutableStateChange(false)]
   public class UndoCommand : UndoRedoCommand
   {
      private const String m_NotExecutableMessage = "No undo action available.";

      /// <summary>
      /// Holds the availability last reported through RaiseExecutableChanged. It starts false, so
      /// the first state change with CanUndo true raises an event.
      /// </summary>
      private Boolean m_WasExecutable = false;

      #region C'tor

      public UndoCommand (IUndoRedoManager undoRedoManager) : base(undoRedoManager)
      {
      }

      #endregion

      #region ICommand Members

      public override IExecutionResult Execute (IExecutionArguments arguments)
      {
         // The check is repeated here so that a direct call that skips ExecutableFor gets a
         // failure instead of calling Undo.
         if(!IsExecutable()) { return ExecutionResult.CreateFailure(m_NotExecutableMessage); }
         UndoRedoManager.Undo();
         return ExecutionResult.CreateSuccess();
      }

      #endregion

      #region Abstract UndoRedoCommand Members

      protected override Boolean IsExecutable ()
      {
         return UndoRedoManager.CanUndo;
      }

     protected override void UndoRedoStateChanged(Object sender, EventArgs e)
      {
         // Raises only on a change. When CanUndo goes from false to true, the flag flips and
         // (true, undo) is raised; later changes that leave CanUndo true raise nothing.
         if(m_WasExecutable != IsExecutable())
         {
            m_WasExecutable = !m_WasExecutable;
            RaiseExecutableChanged(m_WasExecutable, "undo");
         }
      }

      protected override String NotExecutableMessage
      {
         get { return m_NotExecutableMessage; }
      }

      #endregion
   }
}
