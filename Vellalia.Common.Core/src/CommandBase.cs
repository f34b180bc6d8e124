/*
 * Base for commands. Execute runs the subclass's DoExecute only when Enabled is true and turns the
 * outcome into a bool. It logs a warning when the command is disabled and an info entry when
 * DoExecute returns false. Any exception is logged as an error with its message and then rethrown.
 */
using System;
using System.Text;

using Vellalia.Core.Logging;

namespace Vellalia.Common.Core
{
    public abstract class CommandBase
    {
        private readonly ILog m_Log;
        /// <summary>
        /// A missing logger is rejected here, so Execute can log without null checks.
        /// </summary>
        protected CommandBase(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
            m_Log = log;

        }
        protected ILog Log
        {
            get { return m_Log; }
        }

        public bool Execute()
        {
            try
            {
                if (this.Enabled)
                {
                    if (!this.DoExecute())
                    {
                        Log.Info<CommandBase>(string.Format("Command \"{0}\" executing result was false.", this)); 
                        return false;
                    }
                    return true;
                }
                Log.Warn<CommandBase>(string.Format("Could not execute command \"{0}\", because the enabled property was false", this));
                return false;
            }
            catch (Exception exc)
            {
                Log.Error<CommandBase>(exc.Message, exc);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        protected abstract bool DoExecute();

        public abstract bool Enabled { get; }

        private static string GetMessage(Exception exc)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = exc; e != null; e = e.InnerException)
            {
                sb.Append(e.Message);
                sb.Append("\n\n");
            }
            return sb.ToString();
        }
    }
}
