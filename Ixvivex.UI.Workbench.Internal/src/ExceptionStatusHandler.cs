using System;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.WinForms.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// Implements the <see cref="IStatusHandler"/> interface so that status objects
    /// of type "Exception" can be handled.
    /// </summary>
    internal sealed class ExceptionStatusHandler: IStatusHandler
    {
        /// <summary>
        /// Handles a status. Returns "True" when <paramref name="status"/> was
        /// successfully handled, "False" otherwise.
        /// </summary>
        /// <param name="status">Status to handle.</param>
        /// <returns>Returns "True" when <paramref name="status"/> was successfully handled, "False" otherwise.</returns>
        public bool Handle(IStatus status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // A status marked as Exception but carrying no exception object is reported as not
            // handled, so another handler gets the chance to process it.
            if (status.Severity == StatusSeverity.Exception && status.Exception != null)
            {
                // hand the exception to the global exception handler
                GlobalExceptionHandler.HandleException(status.Exception);
                return true;
            }

            return false;
        }
    }
}
