using System;

namespace Ixvivex.Core.Runtime.Contexts
{
    #region ContextEventArgs class
    /// <summary>
    /// Event data naming a single context, which is fixed at construction.
    /// </summary>
    public class ContextEventArgs : EventArgs
    {
        public ContextEventArgs(IContext context)
        {
            Context = context;
        }

        public IContext Context { get; private set; }
    }
    #endregion
}
