using System;

namespace Vellalia.Common
{
    /// <summary>
    /// Provides a mechanism for executing actions with disposable semantics.
    /// This is most commonly used with the C# using keyword.
    /// </summary>
    /// <typeparam name="T">The type of the value passed to the action when the <see cref="DisposableAction" /> is disposed</typeparam>
    class DisposableAction<T> : IDisposable
    {
        Action<T> _action;
        T _val;

        /// <summary>
        /// Creates a new instance of <see cref="DisposableAction" />
        /// </summary>
        public DisposableAction(Action<T> action, T val)
        {
            // Checking here makes a null action fail when the object is built rather than later
            // when Dispose runs.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _action = action;
            _val = val;
        }

        /// <summary>
        /// Calls the action specified
        /// </summary>
        public void Dispose()
        {
            _action.Invoke(_val);
        }
    }

    /// <summary>
    /// Provides a mechanism for executing actions with disposable semantics.
    /// This is most commonly used with the C# using keyword.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        Action _action;

        /// <summary>
        /// Creates a new instance of <see cref="DisposableAction" />
        /// </summary>
        public DisposableAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _action = action;
        }

        /// <summary>
        /// Calls the action specified
        /// </summary>
        public void Dispose()
        {
            _action.Invoke();
        }
    }
}
