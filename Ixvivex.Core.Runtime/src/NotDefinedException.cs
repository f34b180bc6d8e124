#region Using Directives
using System;
using System.Runtime.Serialization;
using Ixvivex.Core.Runtime.Resources;
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Is raised when cannot access a property or execute a method of the property tester <see cref="System.Reflection.Type.InvokeMember(string,System.Reflection.BindingFlags,System.Reflection.Binder,object,object[])"/>.
    /// This calls caused an exception.
    /// </summary>
    [Serializable]
    public class NotDefinedException : InvalidOperationException
    {
        /// <summary>
        /// Builds the exception for a property that cannot be read. classType must not be null,
        /// because its FullName is part of the message.
        /// </summary>
        public static NotDefinedException CreateCannotAccessPropertyException(string propertyName, Type classType, string id)
        {
            // The format fills placeholder 0 with the property name, 1 with the full type name and
            // 2 with the id.
            var message = String.Format(ExceptionMessages.CreateCannotAccessPropertyExceptionFMT, propertyName, classType.FullName, id);
            return new NotDefinedException(message);
        }

        /// <summary>
        /// Builds the exception for a method that cannot be run, using the same argument rules as
        /// the property variant.
        /// </summary>
        public static NotDefinedException CreateCannotExecuteMethodException(string methodName, Type classType, string id)
        {
            var message = String.Format(ExceptionMessages.CreateCannotExecuteMethodExceptionFMT, methodName, classType.FullName, id);
            return new NotDefinedException(message);
        }

        #region Exception Constructors

        /// <summary>
        /// Provides the standard exception constructors.
        /// </summary>
        public NotDefinedException()
        {
        }
        public NotDefinedException(string message)
            : base(message)
        {
        }
        public NotDefinedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        // Constructor needed for serialization
        // when exception propagates from a remoting server to the client.
        protected NotDefinedException(SerializationInfo info,
                                      StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Overrides <see cref="Exception.Message"/>.
        /// </summary>
        public override string Message
        {
            get
            {
                // Returns the base message unchanged.
                return base.Message;
            }
        }
    }
}
