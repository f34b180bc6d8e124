/*
 * Undoes and redoes by running two commands, each looked up by id once at construction and each
 * given the same execution arguments. When requested, the undo/redo manager is suspended while the
 * command runs. It is resumed in a finally block, so Suspend and Resume stay paired even when the
 * command throws.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Commands;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoRedoCommandExecutionAction : IUndoRedoAction
	{
		private readonly IUndoRedoManager m_UndoRedoManager;
		private readonly ICommandService m_CommandService;
		private readonly ICommandExecutionArguments m_CommandExecutionArguments;
		private readonly bool m_SuspendUndoRedoManager;
		private readonly ICommand m_UndoCommand;
		private readonly ICommand m_RedoCommand;

		public UndoRedoCommandExecutionAction(IUndoRedoManager undoRedoManager, ICommandService commandService, ICommandExecutionArguments commandExecutionArguments, string undoCommandId, string redoCommandId, bool suspendUndoRedoManager)
		{
			m_UndoRedoManager = undoRedoManager;
			m_CommandService = commandService;
			m_CommandExecutionArguments = commandExecutionArguments;
			m_SuspendUndoRedoManager = suspendUndoRedoManager;

			// Commands are resolved here, so both ids must be known to the command service when
			// the action is created.
			m_UndoCommand = m_CommandService.GetCommand(undoCommandId);
			m_RedoCommand = m_CommandService.GetCommand(redoCommandId);
		}

		public void Undo()
		{
			SuspendUndoRedoManagerIfRequired();
			try
			{
				m_UndoCommand.Execute(m_CommandExecutionArguments);
			}
			finally
			{
				ResumeUndoRedoManagerifRequired();
			}
		}

		public void Redo()
		{
			SuspendUndoRedoManagerIfRequired();
			try
			{
				m_RedoCommand.Execute(m_CommandExecutionArguments);
			}
			finally
			{
				ResumeUndoRedoManagerifRequired();
			}
		}

		public IEnumerable<ISyncable> Syncable
		{
			// Reports no syncable objects, and Matches returns false for any filter.
			get { return new ISyncable[0]; }
		}

		public bool Matches(object filterObject)
		{
			return false;
		}

		private void ResumeUndoRedoManagerifRequired()
		{
			if (m_SuspendUndoRedoManager)
				m_UndoRedoManager.Resume();
		}

		private void SuspendUndoRedoManagerIfRequired()
		{
			if (m_SuspendUndoRedoManager)
				m_UndoRedoManager.Suspend();
		}
	}
}
