/*
 * Extends ICommand with awaitable execution, parameterless or typed, each optionally reporting
 * exceptions to a caller-supplied handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Vellalia.Shared.FileHandling.Commands {

    public interface IAsyncCommand : ICommand {

        Task ExecuteAsync();

        Task ExecuteAsync(Action<Exception> exceptionHandler);

        bool CanExecute();

    }

    /// <summary>
    /// Contravariant: a command accepting object can be used where one accepting string is
    /// expected.
    /// </summary>
    public interface IAsyncCommand<in T> : ICommand {

        Task ExecuteAsync(T parameter);

        Task ExecuteAsync(T parameter, Action<Exception> exceptionHandler);

        bool CanExecute(T parameter);

    }


}
