/*
 * Execution outcomes that are created only through static factories. Each factory fixes the
 * success flag, a category and a message, and optionally details, an exception or child results. A
 * composite counts as succeeded only if every direct child succeeded. StatusAdapter wraps an
 * IStatus so it reads as an IExecutionResult, and one shared instance serves as the success
 * without a message.
 */
using System;

using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime
{
    public sealed class ExecutionResult : IExecutionResult
    {
        /// <summary>
        /// Wraps an IStatus without copying it: every property reads through to the wrapped status
        /// at the time of the call.
        /// </summary>
        internal sealed class StatusAdapter : IExecutionResult
        {
			private static readonly IExecutionResult[] EmptyExecutionResults = new IExecutionResult[0];

            private readonly IStatus          m_Status;

            internal IStatus InnerStatus
            {
                get
                {
                    return m_Status;
                }
            }

            public StatusAdapter (IStatus status)
            {
                m_Status = status;
            }

            public ExecutionResultCategory Category
            {
                get
                {
                    // IStatus carries no category, so any status that did not succeed maps to
                    // Undefined rather than to Failed or Aborted.
                    if ( m_Status.Succeeded )
                    {
                        return ExecutionResultCategory.Succeeded;
                    }
                    else
                    {
                        return ExecutionResultCategory.Undefined;
                    }
                }
            }

            public bool Succeeded { get { return m_Status.Succeeded; } }

            public string Message { get { return m_Status.Message; } }

            public string Details { get { return m_Status.Details; } }

            public bool IsComposite
            {
                get
                {
                    return m_Status.IsComposite();
                }
            }

            public IExecutionResult[] Composites
            {
                get
                {
                    // Each read of a composite status builds a new array of fresh adapters; a
                    // non-composite status returns the shared empty array.
                    if ( !m_Status.IsComposite() )
                    {
                        return EmptyExecutionResults;
                    }

                    return Adapt( m_Status.Composites );
                }
            }

            public Exception Exception
            {
                get
                {
                    return m_Status.Exception;
                }
            }

            /// <summary>
            /// Wraps each status one-to-one and keeps the order; a null array throws on Length.
            /// </summary>
            internal static IExecutionResult[] Adapt( IStatus[] adaptees )
            {
                var adapted = new IExecutionResult[ adaptees.Length ];
                for ( int i = 0; i < adaptees.Length; i++ )
                {
                    var adaptee = adaptees[i];
                    adapted[i] = new StatusAdapter( adaptee );
                }

                return adapted;
            }

            public static IExecutionResult Adapt( IStatus adapted )
            {
                return new StatusAdapter( adapted );
            }
        }

        private readonly ExecutionResultCategory  m_Category;
        private readonly bool                     m_Succeeded;
        private readonly string                   m_Message;
        private readonly string                   m_Details;
        private readonly IExecutionResult[]       m_Composites;
		private readonly static IExecutionResult[] EmptyComposites = new IExecutionResult[0];
        /// <summary>
        /// Shared by every parameterless CreateSuccess call, so those calls return the same
        /// instance; its Exception and Composites stay unset.
        /// </summary>
        private readonly static IExecutionResult sm_SuccessWithoutMessage = new ExecutionResult(true, string.Empty, ExecutionResultCategory.Succeeded);

        public ExecutionResultCategory Category
        {
            get
            {
                return m_Category;
            }
        }

        /// <summary>
        /// The constructors chain toward this one: each sets its own field after the next one in
        /// the chain has set success and category, and any field left unset stays null.
        /// </summary>
        private ExecutionResult (bool                      succeeded, 
                                 ExecutionResultCategory   category)
        {
            m_Succeeded               = succeeded;
            m_Category                = category;
        }

        private ExecutionResult (bool                      succeeded, 
                                 string                    message, 
                                 string                    details,
                                 ExecutionResultCategory   category) : this (succeeded, message, category)
        {
            m_Details = details;
        }

        private ExecutionResult (bool                    succeeded, 
                                 string                  message, 
                                 ExecutionResultCategory category) : this (succeeded, category)
        {
            m_Message = message;
        }

        /// <summary>
        /// Adapts the IStatus children first and then takes the IExecutionResult path, so both
        /// kinds of composite follow the same success rule.
        /// </summary>
        private ExecutionResult (string             message,
                                 IStatus[]          composites,
                                 ExecutionResultCategory category) : this ( message, StatusAdapter.Adapt (composites), category )
        {}

        private ExecutionResult (string                message, 
                                 IExecutionResult[]    composites,
                                 ExecutionResultCategory category) : this (true, message, category)
        {
            m_Composites = composites;
            
            // Success starts as true and is cleared at the first child that did not succeed; only
            // direct children are checked. Example: children that succeeded, failed and succeeded
            // give false at the second child. With zero children, or a null array, success stays
            // true, because Composites substitutes the empty array for null.
            foreach (var executionResult in Composites)
            {
                if (!executionResult.Succeeded)
                {
                    m_Succeeded = false;
                    return;
                }
            }
        }

        /// <summary>
        /// The prevention text is stored as Details; CreateFailure(reason) passes an empty string
        /// here, while factories that take no details leave Details null.
        /// </summary>
        public static IExecutionResult CreateFailure( string reason, string prevention)
        {
            return new ExecutionResult(false, reason, prevention, ExecutionResultCategory.Failed);
        }

        /// <summary>
        /// Returns the shared instance, so two calls yield the same reference.
        /// </summary>
        public static IExecutionResult CreateSuccess()
        {
            return ExecutionResult.sm_SuccessWithoutMessage;
        }

		/// <summary>
		/// Exception is set in the object initializer right after construction, because its private
		/// setter is the only way to assign it.
		/// </summary>
		public static IExecutionResult CreateFatalFailure( string reason, Exception exception )
		{
			return new ExecutionResult(false, reason, ExecutionResultCategory.FailedFatally){Exception = exception};
		}

		public Exception Exception { get; private set; }

        public static IExecutionResult CreateSuccess( string message )
        {
            return new ExecutionResult(true, message, ExecutionResultCategory.Succeeded );
        }
        
        public static IExecutionResult CreateFailure( string reason )
        {
            return CreateFailure(reason, String.Empty);
        }

		public static IExecutionResult CreateFailure( string reason, Exception exception )
		{
			return new ExecutionResult(false, reason, ExecutionResultCategory.Failed){Exception = exception};
		}

        public static IExecutionResult CreateAborted( string reason )
        {
            return new ExecutionResult(false, reason, ExecutionResultCategory.Aborted);
        }

		public static IExecutionResult CreateAborted( string reason, Exception exception )
		{
			return new ExecutionResult(false, reason, ExecutionResultCategory.Aborted){Exception = exception};
		}

		/// <summary>
		/// Produces the same result as CreateAborted(reason): category Aborted and no exception.
		/// </summary>
		public static IExecutionResult CreateAbortedDueToInvalidArguments(string reason)
		{
			return new ExecutionResult(false, reason, ExecutionResultCategory.Aborted);
		}

		/// <summary>
		/// The context id is inserted into a localized format string from Messages.
		/// </summary>
		public static IExecutionResult CreateAbortedDueToInactiveContext(string contextId)
		{
			return new ExecutionResult(false, string.Format(Messages.ExecutionResultAbortedFMT, contextId), ExecutionResultCategory.Aborted);
		}

		public static IExecutionResult CreateAbortedDueToInvalidDomainModelState( string reason)
        {
            return new ExecutionResult(false, reason, ExecutionResultCategory.Aborted);
        }

		public static IExecutionResult CreateCanceledByUser()
		{
			return new ExecutionResult(false, Messages.ExecutionResultCanceled, ExecutionResultCategory.Canceled);
		}

        /// <summary>
        /// Returns an adapter rather than an ExecutionResult, so its category can only be Succeeded
        /// or Undefined.
        /// </summary>
        public static IExecutionResult CreateFromStatus( IStatus status )
        {
            return StatusAdapter.Adapt( status );
        }

        /// <summary>
        /// Composite factories use category Undefined whatever Succeeded turns out to be, so
        /// callers must read Succeeded to learn the outcome.
        /// </summary>
        public static IExecutionResult CreateCompositeFromStatus (string      message, 
                                                                  IStatus[]   composites )
        {
            return new ExecutionResult( message, composites, ExecutionResultCategory.Undefined );
        }

        public static IExecutionResult CreateComposite(string             message,
                                                       params IExecutionResult[] composites)
        {
            return new ExecutionResult( message, composites, ExecutionResultCategory.Undefined );
        }

		/// <summary>
		/// A skip counts as not succeeded, so a composite that holds a skipped child reports
		/// failure.
		/// </summary>
		public static IExecutionResult CreateSkipped( string message )
		{
			return new ExecutionResult( false, message, ExecutionResultCategory.Skipped );
		}

        public bool Succeeded
        {
            get
            {
                return m_Succeeded;
            }
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
        }

        public string Details
        {
            get
            {
                return m_Details;
            }
        }

        public bool IsComposite
        {
            get
            {
                // True only for a non-null, non-empty child array, so a composite created with no
                // children does not count as composite.
                return false == ( null == m_Composites || 0 == m_Composites.Length );
            }
        }

        public IExecutionResult[] Composites
        {
            get
            {
                // Never null: a missing child array reads as the shared empty array.
                return m_Composites ?? EmptyComposites;
            }
        }
    }
}
