using System;

namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    /// Adapts a plain executable, which is always executable, to an executable depending on
    /// state.
    /// </summary>
    internal sealed class ExecutableDependingOnStateAdapter : IExecutableDependingOnState
    {
        private readonly IExecutable m_Executable;

        public ExecutableDependingOnStateAdapter(IExecutable executable)
        {
            if (executable == null)
            {
                throw new ArgumentNullException("executable");
            }

            m_Executable = executable;
        }

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            return m_Executable.Execute(arguments);
        }

        public bool ExecutableFor(IExecutionArguments arguments, bool updateExecutableState, out string message)
        {
            message = null;
            return true;
        }

        public bool Executable
        {
            get { return true; }
        }

        /// <summary>
        /// Never raised, since the state never changes.
        /// </summary>
        public event EventHandler<ExecutableChangedEventArgs> ExecutableChanged
        {
            add { }
            remove { }
        }
    }
}
