/*
 * Immutable event data for ExecutableChanged: the constructor captures the reporting executable,
 * its new executable state and a message, and the getters return them unchanged.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public sealed class ExecutableChangedEventArgs : EventArgs
    {
        private readonly IExecutable m_Executable;
        private readonly bool m_Value;
        private readonly string m_Message;

        /// <summary>
        /// Neither reference argument is checked, so Executable and Message may be null.
        /// </summary>
        public ExecutableChangedEventArgs (IExecutable executable, bool value, string message)
        {
            m_Executable = executable;
            m_Value      = value;
            m_Message    = message;
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
        }

        public bool Value
        {
            get
            {
                return m_Value;
            }
        }
        public IExecutable Executable
        {
            get
            {
                return m_Executable;
            }
        }
    }
}
