/*
 * Sends log output to standard output. Each WriteMessage override hands its message and arguments
 * to the matching Console.WriteLine overload, and GetLogCore makes further loggers of the same
 * kind. Calling these overrides is left to LoggerBase.
 */
using System;

namespace Ixvivex.Core.Runtime.Logging
{
    public sealed class ConsoleLogger : LoggerBase
    {
        public ConsoleLogger(string name) : base(name) { }
        public ConsoleLogger(string name, string repository) : base(name, repository) { }

        protected override void WriteMessage(object message)
        {
            Console.WriteLine(message);
        }

        protected override void WriteMessage(string message, object arg0)
        {
            Console.WriteLine(message, arg0);
        }

        protected override void WriteMessage(string message, object arg0, object arg1)
        {
            Console.WriteLine(message, arg0, arg1);
        }

        protected override void WriteMessage(string message, object arg0, object arg1, object arg2)
        {
            Console.WriteLine(message, arg0, arg1, arg2);
        }

        protected override void WriteMessage(string message, params object[] args)
        {
            Console.WriteLine(message, args);
        }

        protected override void WriteMessage(IFormatProvider provider, string message, params object[] args)
        {
            // Console.WriteLine has no overload that takes an IFormatProvider, so the text is
            // formatted with the given provider first and then written as one string.
            Console.WriteLine(string.Format(provider, message, args));
        }

        protected override ILog GetLogCore(string name)
        {
            // Only the name is passed on, so a logger made here uses the single-argument base
            // constructor and does not get the repository this logger was given.
            return new ConsoleLogger(name);
        }
    }
}
