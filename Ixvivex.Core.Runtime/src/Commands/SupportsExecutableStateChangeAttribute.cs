using System;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Describes whether a <see cref="ICommand"/> supports change of state during its execution or not.
    /// The attribute should be used with implementations of <see cref="ICommand"/> interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class SupportsExecutableStateChangeAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor. The attribute allows one use per class and is not
        /// inherited, so each subclass must declare its own.
        /// </summary>
        public bool SupportsExecutableStateChange { get; private set;}

        public SupportsExecutableStateChangeAttribute(bool supportsExecutableStateChange)
        {
            SupportsExecutableStateChange = supportsExecutableStateChange;
        }
    }
}
