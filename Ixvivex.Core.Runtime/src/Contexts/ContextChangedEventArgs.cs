/*
 * Holds the data for a context change event: the context that changed and the kind of change.
 * Context.OnChanged creates one for each Changed notification, and both values are fixed at
 * construction.
 */
using System;

namespace Ixvivex.Core.Runtime.Contexts
{
    public sealed class ContextChangedEventArgs : EventArgs
    {
        private readonly IContext m_Context;
        private readonly ContextChangedType m_ContextChangedType;

        public ContextChangedEventArgs(IContext context, ContextChangedType changedType)
        {
            m_Context = context;
            m_ContextChangedType = changedType;
        }

        public ContextChangedType ContextChangedType
        {
            get { return m_ContextChangedType; }
        }

        public IContext Context
        {
            get { return m_Context; }
        }
    }
}
