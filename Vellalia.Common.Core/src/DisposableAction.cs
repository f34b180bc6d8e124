/*
 * Two IDisposable types that run a callback on Dispose: one takes no argument, and the other
 * passes a value fixed at construction. Both reject a null callback, and every Dispose call runs
 * the callback.
 */
using System;

namespace Vellalia.Common.Core
{
    internal class DisposableAction<T> : IDisposable
    {
        private Action<T> _action;

        private T _val;

        public DisposableAction(Action<T> action, T val)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _action = action;
            _val = val;
        }

        public void Dispose()
        {
            _action(_val);
        }
    }

    public class DisposableAction : IDisposable
    {
        private Action _action;

        public DisposableAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _action = action;
        }

        public void Dispose()
        {
            this._action();
        }
    }
}
