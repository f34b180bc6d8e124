/*
 * Describes the outcome of an operation through a success flag, severity, message, details and an
 * optional exception. Instances come from static factory methods, since the constructor is
 * protected. Each factory fixes Succeeded and Severity for one kind of outcome.
 * CreateFromExecutionResult maps an execution result onto a status and returns the wrapped status
 * unchanged when the result is a StatusAdapter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace Ixvivex.Core.Runtime {

    public class Status : IStatus {
        #region Consructors

        /// <summary>
        /// Outside code obtains instances through the factories; derived classes can still
        /// construct one directly.
        /// </summary>
        protected Status() {
        }

        #endregion

        #region Public Properties

        public bool Succeeded { get; set; }

        public int Code { get; set; }

        public Exception Exception { get; set; }

        public string Message { get; set; }

        public string Details { get; set; }

        public string Id { get; set; }

        public string BundleId { get; set; }

        public StatusSeverity Severity { get; set; }

        public static IStatus Success {
            get { return m_Success; }
        }

        /// <summary>
        /// Returns if this status is composite.
        /// </summary>
        public bool IsComposite() {
      // m_Composites is readonly and set to an empty array, so this returns false for every
      // Status.
      return m_Composites.Length != 0;
        }

        public IStatus[] Composites {
            get { return m_Composites; }
        }

        #endregion

        #region Public methods

        public override string ToString() {
            // The output has the severity, runtime type name and message on one line, then a blank
            // line and the exception text, which is empty when Exception is null.
            return string.Format( CultureInfo.InvariantCulture, "{0} {1}: {2} \n\n{3}", Severity, GetType().Name, Message, Exception ) ;
        }

        #endregion

        #region Public & internal static methods and properties

        public static Status CreateOperationAborted( string message ) {
            // An aborted status and one that is ongoing with a warning are built the same way;
            // only the method name differs.
            return new Status { Message = message, Severity = StatusSeverity.Warning, Succeeded = false };
        }

        public static Status CreateOperationOngoingWithWarning( string message ) {
            return new Status { Message = message, Severity = StatusSeverity.Warning, Succeeded = false };
        }

        public static Status CreateFailure( string message ) {
            return new Status { Message = message, Severity = StatusSeverity.Error, Succeeded = false };
        }

        public static Status CreateOperationFailed( string message ) {
            return new Status { Message = message, Severity = StatusSeverity.Error, Succeeded = false };
        }

        public static Status CreateOperationSucceeded( string message ) {
            return new Status { Message = message, Severity = StatusSeverity.Info, Succeeded = true };
        }

        /// <summary>
        /// Cancellation counts as unsuccessful, but only at Info severity.
        /// </summary>
        public static Status CreateOperationCanceled( string message ) {
            return new Status { Message = message, Severity = StatusSeverity.Info, Succeeded = false };
        }
           
        public static Status CreateOperationFailed( string message, Exception exception ) {
            Status status = CreateOperationFailed( message );
            status.Exception = exception;
            return status;
        }

        /// <summary>
        /// Creates a status from an execution result. If the result wraps a status
        /// (StatusAdapter), the original status is returned.
        /// </summary>
        /// <param name="execution">The execution result to convert.</param>
        public static IStatus CreateFromExecutionResult( IExecutionResult execution) {
            //
            // If this is the wrapper class, return the original status.
            //
            ExecutionResult.StatusAdapter adapter = execution as ExecutionResult.StatusAdapter;
            
            if ( adapter != null ) {
                return adapter.InnerStatus;
            }
            
            // The exception is copied in both branches; Details is copied only for failures.
            Status result = new Status { Succeeded = execution.Succeeded, Exception = execution.Exception };

            if (execution.Succeeded) {
                result.Message = execution.Message;
                // A successful result without a message gets Detailed severity, and one with a
                // message gets Info.
                result.Severity = ( String.IsNullOrEmpty( execution.Message ) ) ? StatusSeverity.Detailed : StatusSeverity.Info;
            }
            else {
                result.Message = execution.Message;
                result.Details = execution.Details;

                // For an unsuccessful result the category decides the severity: Aborted gives
                // Warning, Failed and FailedFatally give Error, Succeeded and Canceled give
                // Detailed, and any other category gives Info.
                switch (execution.Category) {
                    case ExecutionResultCategory.Succeeded:
                        result.Severity = StatusSeverity.Detailed;
                        break;

                    case ExecutionResultCategory.Aborted:
                        result.Severity = StatusSeverity.Warning;
                        break;

                    case ExecutionResultCategory.Canceled:
                        result.Severity = StatusSeverity.Detailed;
                        break;

                    case ExecutionResultCategory.Failed:
                        result.Severity = StatusSeverity.Error;
                        break;

                    case ExecutionResultCategory.FailedFatally:
                        result.Severity = StatusSeverity.Error;
                        break;

                    default:
                        result.Severity = StatusSeverity.Info;
                        break;
                }
            }
            return result;
        }

        #endregion

        #region Fields

        private readonly IStatus[] m_Composites = Array.Empty<IStatus>();
        /// <summary>
        /// Every call to Success returns this one shared instance, with Succeeded set and all other
        /// properties left at their defaults.
        /// </summary>
        private static readonly IStatus m_Success = new Status { Succeeded = true };

        #endregion
    }
}
