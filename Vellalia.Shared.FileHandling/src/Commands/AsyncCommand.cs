/*
 * Adapts a delegate that returns a task to System.Windows.Input.ICommand, in a parameterless and a
 * typed-parameter variant. Both always report that they can execute, so the CanExecuteChanged
 * accessors keep no handlers and the event is never raised. A call through ICommand.Execute starts
 * ExecuteAsync and discards its task. Callers holding the IAsyncCommand interface can await the
 * task instead, or pass an exception handler.
 */
using System;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.Commands {

    /// <summary>
    /// Runs an asynchronous action. Given an exception handler, a failure goes to the handler;
    /// otherwise it faults the returned task.
    /// </summary>
    internal class AsyncCommand : IAsyncCommand {

        /// <summary>
        /// Stored as given without a null check; a null delegate only throws a
        /// NullReferenceException once a command runs.
        /// </summary>
        private readonly Func<Task> m_Execute;

        public AsyncCommand(Func<Task> execute) {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged {
            add { }
            remove { }
        }

        public async Task ExecuteAsync() {
            await m_Execute();
        }

        public async Task ExecuteAsync(Action<Exception> exceptionHandler) {
            try {
                await m_Execute();
            }
            catch (Exception e) {
                // Every exception from the awaited delegate, OperationCanceledException included,
                // goes to the handler and is not rethrown.
                exceptionHandler(e);
            }
        }

        public bool CanExecute() {
            return true;
        }

        bool System.Windows.Input.ICommand.CanExecute(object parameter) {
            return CanExecute();
        }

        void System.Windows.Input.ICommand.Execute(object parameter) {
            _ = ExecuteAsync();
        }
    }

    internal class AsyncCommand<T> : IAsyncCommand<T> {

        private readonly Func<T, Task> m_Execute;

        public AsyncCommand(Func<T, Task> execute) {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged {
            add { }
            remove { }
        }

        public async Task ExecuteAsync(T parameter) {
            await m_Execute(parameter);
        }

        public async Task ExecuteAsync(T parameter, Action<Exception> exceptionHandler) {
            try {
                await m_Execute(parameter);
            }
            catch (Exception e) {
                exceptionHandler(e);
            }
        }

        public bool CanExecute(T parameter) {
            return true;
        }

        bool System.Windows.Input.ICommand.CanExecute(object parameter) {
            // The object parameter is cast to T, so a parameter of another type throws
            // InvalidCastException here and in Execute.
            return CanExecute((T)parameter);
        }

        void System.Windows.Input.ICommand.Execute(object parameter) {
            _ = ExecuteAsync((T)parameter);
        }
    }
}
