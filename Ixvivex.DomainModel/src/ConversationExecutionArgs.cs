using System;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A ConversationExecutionArgs object is used to pass execution arguments to a function embedded in a ConversationExecutionData instance
    /// </summary>
    public class ConversationExecutionArgs
    {
        /// <summary>
        /// Creates a new instance of ConversationExecutionArgs
        /// </summary>
        /// <param name="inputArgs">An arbitrary object that holds input arguments for the function</param>
        public ConversationExecutionArgs(Object inputArgs)
        {
            // Stored as given; null is accepted when the function needs no input.
            InputArgs = inputArgs;
        }

        /// <summary>
        /// Gets the input arguments
        /// </summary>
        public object InputArgs
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the result of the executed function
        /// </summary>
        public Core.Runtime.IExecutionResult Result
        {
            // Left null until the executed function assigns it, so readers must expect null if the
            // function never sets a result.
            get;
            set;
        }
    }
}
