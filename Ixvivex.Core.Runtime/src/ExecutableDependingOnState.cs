/*
 * An abstract base for executables whose subclasses supply DoInitialize, IsExecutable,
 * ExecutableFor and Execute. Initialization is lazy and runs before the first read of Executable
 * or the first subscription to ExecutableChanged. Subclasses notify listeners through
 * RaiseExecutableChanged, which invokes a snapshot of the handler list. IsPrototypeInstance is a
 * write-once flag, and setting it to true calls InitializePrototypeInstance.
 */
using System;

using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime
{
    public abstract class ExecutableDependingOnState : IExecutableDependingOnState
    {
        private readonly object  m_Lock = new object ();
        private          bool    m_IsInitialized;
        private          EventHandler<ExecutableChangedEventArgs> m_ExecutableChanged;
        private bool             m_IsPrototypeInstancePropertyHasBeenSet;
        private bool             m_IsPrototypeInstance;
        public abstract bool ExecutableFor(IExecutionArguments arguments, bool updateExecutableState, out string message);
        public abstract IExecutionResult Execute(IExecutionArguments arguments);

        /// <summary>
        /// Returns whether the conditions for this object are valid, so that it can be executed.
        /// </summary>
        protected abstract bool IsExecutable ();
        public abstract void DoInitialize ();

        private void EnsureExecutableIsInitialized ()
        {
            // The flag is set only after DoInitialize returns, so if DoInitialize throws, the
            // object stays uninitialized and the next access tries again.
            if ( false == m_IsInitialized )
            {
                DoInitialize ();
                m_IsInitialized = true;
            }
        }

        public bool Executable
        {
            get
            {
                EnsureExecutableIsInitialized ();
                return IsExecutable ();
            }
        }

        public event EventHandler<ExecutableChangedEventArgs> ExecutableChanged
        {
            add
            {
                EnsureExecutableIsInitialized ();
                lock (m_Lock)
                {
                    m_ExecutableChanged += value;
                }
            }
            remove
            {
                lock (m_Lock)
                {
                    m_ExecutableChanged -= value;
                }
            }
        }

        private void OnExecutableChanged (ExecutableChangedEventArgs args)
        {
            // Copying the field to a local first means that a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler<ExecutableChangedEventArgs> @delegate = m_ExecutableChanged;
            @delegate?.Invoke (this, args);
        }
        protected virtual void RaiseExecutableChanged (bool value, string message)
        {
            OnExecutableChanged (new ExecutableChangedEventArgs (this, value, message));
        }

        public bool IsPrototypeInstance
        {
            get
            {
                return m_IsPrototypeInstance;
            }
            set
            {
                // Only the first assignment is accepted, whatever its value; any later assignment
                // throws, even one that repeats the same value.
                if (m_IsPrototypeInstancePropertyHasBeenSet)
                {
                    throw new InvalidOperationException (ExceptionMessages.IsPrototypeInstance);
                }

                m_IsPrototypeInstance = value;
                m_IsPrototypeInstancePropertyHasBeenSet = true;

                if (value)
                {
                    InitializePrototypeInstance ();
                }
            }
        }

        public virtual void InitializePrototypeInstance ()
        {
        }
    }
}
