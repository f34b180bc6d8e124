/*
 * Runs a command through a fixed sequence: Execute checks Enabled, then calls the subclass's
 * DoExecute, and turns a false Enabled or a false result into a false return with a log entry.
 * Exceptions from either step are logged as errors and rethrown.
 */
using System;
using System.Text;
using log4net;

namespace Vellalia.Common
{
    public abstract class CommandBase
    {
        private ILog m_Log;

        protected abstract bool DoExecute();

        public abstract bool Enabled
        {
            get; 
        }

        /// <summary>
        /// Created on first use and keyed by the runtime type, so each subclass logs under its own
        /// name.
        /// </summary>
        protected ILog Log
        {
            get
            {
                if (m_Log == null)
                {
                    m_Log = LogManager.GetLogger(this.GetType());
                }
                return m_Log;
            }
        }

        public bool Execute()
        {
            try
            {
                if (!this.Enabled)
                {
                    // The command itself is formatted into the message, so its ToString decides
                    // what the log shows.
                    Log.WarnFormat("Could not execute command \"{0}\", because the enabled property was false", this);
                    return false;
                }

                if (!DoExecute())
                {
                    Log.InfoFormat("Command \"{0}\" executing result was false.", this);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                // A throw without an operand keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Joins the message of the exception and of each inner exception, outermost first, each
        /// followed by a blank line.
        /// </summary>
        private static string GetMessage(Exception exc)
        {

            StringBuilder builder = new StringBuilder();
            for (Exception exc2 = exc; exc2 != null; exc2 = exc2.InnerException)
            {
                builder.Append(exc2.Message);
                builder.Append("\n\n");
            }
            return builder.ToString();
        }
    }
}
