/*
 * IExecutable runs with arguments and returns a result. IExecutableDependingOnState adds
 * ExecutableFor, which also gives a message and, when updateExecutableState is true, may update
 * the Executable flag, whose changes ExecutableChanged reports.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IExecutable
    {
        IExecutionResult Execute(IExecutionArguments arguments);
    }

    public interface IExecutableDependingOnState : IExecutable
    {
        bool ExecutableFor(IExecutionArguments arguments, bool updateExecutableState, out string message);

        bool Executable { get; }

        event EventHandler<ExecutableChangedEventArgs> ExecutableChanged;
    }
}
