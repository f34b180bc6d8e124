/*
 * Exception type deriving from Exception; its constructors add no state of their own and forward
 * only an optional message and inner exception to the base.
 */
using System;

namespace Vellalia.Common.Exceptions
{
    /// <summary>
    /// Summary description for VellaliaPropertyException.
    /// </summary>
    public class VellaliaPropertyException : Exception
    {
        public VellaliaPropertyException()
            : base()
        {
        }

        public VellaliaPropertyException(string message)
            : base(message)
        {
        }

        public VellaliaPropertyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
