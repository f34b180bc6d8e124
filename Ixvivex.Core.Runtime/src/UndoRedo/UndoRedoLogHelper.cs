/*
 * Writes the undo and redo history of the registered undo redo manager to a text writer.
 * WriteUndoRedoStacks looks the manager up in the service registry and writes nothing when it is
 * absent, cannot be created or is disabled. Otherwise it writes the strategy's full undo stack, a
 * dashed separator line, then the full redo stack. Each transaction is written with its action
 * stack, and nested stacks are walked recursively, one tab deeper per level.
 */
using System.IO;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Writes undo redo logs.
    /// </summary>
    public static class UndoRedoLogHelper
    {
        /// <summary>
        /// Writes undo or redo action stacks.
        /// </summary>
        public static void WriteUndoRedoStacks(StreamWriter writer)
        {
            IUndoRedoManager undoRedoManager;
            try
            {
                // A false result and a ComponentInstantiationException both end the method without
                // writing anything.
                if(!ServiceRegistry.Instance.TryGetService(out undoRedoManager))
                {
                    return;
                }
            }
            catch(ComponentInstantiationException)
            {
                // not available. So no log.
                return;
            }

            if(!undoRedoManager.Enabled)
            {
                return;
            }

            // The cast needs the registered manager to also implement IUndoRedoStrategyAware;
            // otherwise an InvalidCastException is thrown.
            IUndoRedoStrategy strategy = ((IUndoRedoStrategyAware)undoRedoManager).UndoRedoStrategy;
            WriteTransactions(strategy.FullUndoStack, "Undo", writer);
            writer.WriteLine("--------------------------------------------");
            WriteTransactions(strategy.FullRedoStack, "Redo", writer);
        }

        internal static void WriteTransactions(System.Collections.Generic.IEnumerable<ITransaction> stack, string name,
                                               StreamWriter writer)
        {
            if (stack.Any())
            {
                writer.WriteLine(string.Format("{0} Stack:", name));
                // The foreach casts each element to IUndoRedoTransaction, which supplies the
                // UndoRedoStack written below it.
                foreach (IUndoRedoTransaction transaction in stack)
                {
                    writer.WriteLine(string.Format("Transaction: {0}", transaction));
                    WriteUndoRedoStack(transaction.UndoRedoStack, writer, 1);
                }
            }
            else
            {
                writer.WriteLine(string.Format("{0} Stack is empty.", name));
            }
        }

        internal static void WriteUndoRedoStack(IUndoRedoStack undoRedoStack, StreamWriter writer, int indent)
        {
            string indentString = string.Empty;
            // Builds one tab per indent level. Top-level stacks start at indent 1, so a
            // once-nested stack gets two tabs and its actions three.
            for (int i = 0; i < indent; i++)
            {
                indentString += "\t";
            }
            string actionIndentString = indentString + "\t";
            writer.WriteLine(string.Format("{0}Stack: {1}", indentString, undoRedoStack));
            foreach (IUndoRedoAction action in undoRedoStack.Stack)
            {
                // Nested stacks recurse with indent + 1 instead of being written as a single
                // action line.
                IUndoRedoStack childStack = action as IUndoRedoStack;
                if (childStack != null)
                {
                    WriteUndoRedoStack(childStack, writer, indent + 1);
                }
                else
                {
                    writer.WriteLine(string.Format("{0}Action: {1}", actionIndentString, action));
                }
            }
        }
    }
}
