/*
 * A plain exception whose constructors only forward the message and inner exception to Exception;
 * unlike CoreException, it has no Serializable attribute.
 */
using System;

namespace Vellalia.Common.Core.Exceptions
{
    public class VellaliaPropertyException
        :Exception
    {
        public VellaliaPropertyException()
        {}

        public VellaliaPropertyException(string message)
            : base(message)
        {}

        public VellaliaPropertyException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
