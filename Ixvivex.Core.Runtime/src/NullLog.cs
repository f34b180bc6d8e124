using System;
using Ixvivex.Core.Runtime.Logging;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A logger that discards every message: its threshold is never set, so all levels report
    /// disabled and nothing reaches the writers.
    /// </summary>
    public sealed class NullLog : LoggerBase
    {
        public NullLog()
            : base("NullLog")
        {
        }

        protected override void WriteMessage(object message)
        {
        }

        protected override void WriteMessage(string message, object arg0)
        {
        }

        protected override void WriteMessage(string message, object arg0, object arg1)
        {
        }

        protected override void WriteMessage(string message, object arg0, object arg1, object arg2)
        {
        }

        protected override void WriteMessage(string message, params object[] args)
        {
        }

        protected override void WriteMessage(IFormatProvider provider, string message, params object[] args)
        {
        }

        protected override ILog GetLogCore(string name)
        {
            return this;
        }
    }
}
