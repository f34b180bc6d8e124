/*
 * Event data carrying one read-only boolean, the Defined flag, which the constructor sets once and
 * the getter returns unchanged.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public sealed class DefinedChangedEventArgs : EventArgs
    {
        private readonly bool m_Defined;

        public bool Defined
        {
            get
            {
                return m_Defined;
            }
        }
        public DefinedChangedEventArgs( bool defined )
        {
            m_Defined = defined;
        }
    }
}
