using System;

namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    /// Tells whether a failing command aborts its undo/redo transaction; without the attribute it
    /// does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    internal sealed class AbortTransactionOnCommandFailureAttribute : Attribute
    {
        public AbortTransactionOnCommandFailureAttribute(bool abortOnFailure)
        {
            AbortOnFailure = abortOnFailure;
        }

        public bool AbortOnFailure { get; private set; }
    }
}
