using System;
using Ixvivex.Core.Runtime.Internal.Resources;

namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    /// Stands in for an executable that could not be built: never executable, and executing it
    /// gives the failure of the build.
    /// </summary>
    internal sealed class FaultyExecutable : IExecutableDependingOnState
    {
        private readonly IExecutionResult m_InstantiationResult;

        public FaultyExecutable(IExecutionResult instantiationResult)
        {
            m_InstantiationResult = instantiationResult;
        }

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            return m_InstantiationResult;
        }

        public bool ExecutableFor(IExecutionArguments arguments, bool updateExecutableState, out string message)
        {
            message = string.Format(Messages.CannotExecuteFaultyExecutable, m_InstantiationResult.Message);
            return false;
        }

        public bool Executable
        {
            get { return false; }
        }

        /// <summary>
        /// Never raised: a faulty executable stays faulty.
        /// </summary>
        public event EventHandler<ExecutableChangedEventArgs> ExecutableChanged
        {
            add { }
            remove { }
        }
    }
}
