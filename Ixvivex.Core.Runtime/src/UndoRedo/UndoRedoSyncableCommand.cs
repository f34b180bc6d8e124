using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Syncable command.
    /// </summary>
    public abstract class  UndoRedoSyncableCommand : IExecutable
    {
        readonly IUndoRedoManager m_UndoRedoManager;
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="arguments">The arguments</param>
        /// <returns>The execution result</returns>
        public abstract IExecutionResult Execute(IExecutionArguments arguments);
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoSyncableCommand"/> class.
        /// </summary>
        /// <param name="undoRedoManager">The undo redo manager.</param>
        protected UndoRedoSyncableCommand(IUndoRedoManager undoRedoManager)
        {
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException("undoRedoManager");
            }

            m_UndoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Gets the undo redo manager.
        /// </summary>
        /// <value>The undo redo manager.</value>
        protected IUndoRedoManager UndoRedoManager
        {
            get { return m_UndoRedoManager; }
        }


        /// <summary>
        /// Adds the undo redo syncable action.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns><see langword="false"/> if no syncable object was found; otherwise, <see langword="true"/>.</returns>
        /// <exception cref="ArgumentNullException">arguments</exception>
        protected bool AddUndoRedoSyncAction(IExecutionArguments arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            ISyncable syncable;
            // A missing "syncable" parameter is reported as false instead of throwing.
            if(!Parameterization.Parameter.TryFindValueForParameter(arguments.Parameters, "syncable", out syncable))
            {
                return false;
            }
            
            m_UndoRedoManager.AddUndoRedoAction(new UndoRedoSyncAction(syncable));
            return true;
        }
    }
}
