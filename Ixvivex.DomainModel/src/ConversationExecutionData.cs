using System;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A ConversationExecutionData instance is used to pass all the information required for execution
    /// within a conversation scope where domain events can be muted.
    /// </summary>
    public sealed class ConversationExecutionData
    {           
        /// <summary>
        /// Creates a new instance of ConversationExecutionData.
        /// </summary>
        /// <param name="executionFunction">The function that shall be execution in the conversation context</param>
        public ConversationExecutionData(Action<ConversationExecutionArgs> executionFunction)
        {
            // The execution function is the only required part; every other hook gets a no-op
            // default below.
            if (executionFunction == null)
            {
                throw new ArgumentNullException("executionFunction");
            }

            m_ExecutionFunction = executionFunction;
            // No-op defaults let callers invoke every hook without null checks; setting a hook to
            // null later removes that guarantee.
            BeforeRollbackFunction = (d, e) => { };
            AfterRollbackFunction = (d, e) => { };
            BeforeCommitFunction = (d) => { };
            AfterCommitFunction = (d) => { };
            Description = String.Empty;
            // Messages are suspended by default, while events are not discarded unless
            // DiscardEvents is set.
            SuspendMessages = true;
        }

        /// <summary>
        /// Readonly and set only in the constructor, so the function can never be swapped after
        /// creation.
        /// </summary>
        private readonly Action<ConversationExecutionArgs> m_ExecutionFunction;

        /// <summary>
        /// Gets or sets a flag wether domain events shall be discarded or not
        /// </summary>
        public bool DiscardEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag wether to suspend all MessageBus messages while a conversation executes
        /// </summary>
        public bool SuspendMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a description of the conversation.
        /// </summary>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag wether or not to reuse and continue on existing conversation - if one is present
        /// </summary>
        public bool ReuseConversation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ConversationExecutionArgs - required
        /// </summary>
        public ConversationExecutionArgs ExecutionArguments
        {
            // Not set by the constructor, so it stays null unless the caller assigns it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function that gets called before rollback - optional
        /// </summary>
        public Action<ConversationExecutionArgs, Exception> BeforeRollbackFunction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function that gets called after rollback - optional
        /// </summary>
        public Action<ConversationExecutionArgs, Exception> AfterRollbackFunction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function that gets called before commit - optional
        /// </summary>
        public Action<ConversationExecutionArgs> BeforeCommitFunction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function that gets called after commit - optional
        /// </summary>
        public Action<ConversationExecutionArgs> AfterCommitFunction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the function that gets called to execute - required.
        /// </summary>
        public Action<ConversationExecutionArgs> ExecutionFunction
        {
            get
            {
                return m_ExecutionFunction;
            }
        }
    }
}
