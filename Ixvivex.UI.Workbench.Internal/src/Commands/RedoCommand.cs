using System;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that can redo some other action (typically an undo-able command or operation).
   /// </summary>
   [SupportsUndoRedo(false)]
   [SupportsExecutableStateChange(false)]
   public class RedoCommand : UndoRedoCommand
   {
      private const String m_NotExecutableMessage = "No redo action available.";

      protected override String NotExecutableMessage
      {
         get { return m_NotExecutableMessage; }
      }

      /// <summary>
      /// The last executable state that was reported, so the change event only fires when CanRedo
      /// actually flips.
      /// </summary>
      private Boolean m_WasExecutable = false;

      #region C'tor

      public RedoCommand (IUndoRedoManager undoRedoManager) : base (undoRedoManager)
      {
      }

      #endregion

      #region ICommand Members

      /// <summary>
      /// Executes the associated <see cref="Command"/>.
      /// </summary>
      /// <param name="arguments">The parameters which have been provided for executing the <see cref="Command"/>.</param>
      public override IExecutionResult Execute (IExecutionArguments arguments)
      {
         // Redoing with nothing to redo returns a failure, not an exception.
         if(!IsExecutable()) { return ExecutionResult.CreateFailure(NotExecutableMessage); }
         UndoRedoManager.Redo();
         return ExecutionResult.CreateSuccess();
      }

      #endregion

      #region Abstract UndoRedoCommand Members

      protected override Boolean IsExecutable ()
      {
         return UndoRedoManager.CanRedo;
      }

      protected override void UndoRedoStateChanged (Object sender, EventArgs e)
      {
         // The manager may raise StateChanged without changing CanRedo; such calls are ignored.
         if(IsExecutable() != m_WasExecutable)
         {
            // Toggled instead of assigned; this is correct only because it is reached just when
            // the state differs.
            m_WasExecutable = !m_WasExecutable;
            RaiseExecutableChanged (m_WasExecutable, "redo");
         }
      }

      #endregion
   }
}
