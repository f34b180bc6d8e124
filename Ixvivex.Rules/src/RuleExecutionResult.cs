/*
 * Represents the outcome of a rule check or action, optionally holding child results. Every
 * constructor chains to the six-argument one, which sets the fixed fields and then derives
 * ResultData from the children. Details and ResultData stay settable afterwards; the other members
 * are fixed at construction.
 */
using System;
using System.Linq;

namespace Ixvivex.Rules
{
    public class RuleExecutionResult : IRuleExecutionResult
    {
        /// <summary>
        /// A new instance is made on each access, so setting Details or ResultData on one never
        /// shows up on another.
        /// </summary>
        public static IRuleExecutionResult Success 
        {
            get { return new RuleExecutionResult(true); }
        }

        public static IRuleExecutionResult Failure
        {
            get { return new RuleExecutionResult(false); }
        }

        public RuleExecutionResult(bool succeeded) : this(succeeded: succeeded, message: string.Empty) {}
        public RuleExecutionResult(bool succeeded, string message) : this(succeeded, message, null, RuleSeverity.Info) {}
        public RuleExecutionResult(bool succeeded, string message, object code, RuleSeverity severity) :
            this(succeeded: succeeded, message: message, code: code, severity: severity, exception: null, composites: null) {}
        public RuleExecutionResult(bool succeeded, string message, object code, RuleSeverity severity, IRuleExecutionResult[] composites) :
            this(succeeded: succeeded, message: message, code: code, severity: severity, exception: null, composites: composites) {}
        public RuleExecutionResult(bool succeeded, string message, object code, RuleSeverity severity, Exception exception) :
            this (succeeded: succeeded, message: message, code: code, severity: severity, exception: exception, composites: null) {}


        public RuleExecutionResult(
            bool succeeded,
            string message,
            object code,
            RuleSeverity severity,
            Exception exception,
            IRuleExecutionResult[] composites)
        {
            Succeeded = succeeded;
            Message = message;
            Code = code;
            Exception = exception;
            Composites = composites;

            // Runs only at construction, so ResultData that is set on a child later is not
            // reflected here.
            ComposeResultData();

            Severity = severity;
        }

        /// <summary>
        /// Collects the non-null ResultData of the children. None leaves ResultData null, one is
        /// used as is, and several become a List&lt;object&gt;; for example, children holding null,
        /// "a" and 5 give a list of "a" and 5.
        /// </summary>
        private void ComposeResultData()
        {
            if (Composites == null)
            {
                return;
            }
            
            var resultDataObject = Composites.Where(result => result.ResultData != null).Select(result => result.ResultData).ToList();
            if (resultDataObject.Count == 0)
            {
                return;
            }
            if (resultDataObject.Count == 1)
            {
                ResultData = resultDataObject[0];
                return;
            }
            ResultData = resultDataObject;
        }

        #region IRuleExecutionResult implementation
        public bool Succeeded { get; private set; }
        /// <summary>
        /// IsEmpty and IsComposite tell a null Composites apart from an empty array. Null makes
        /// both false, while an empty array, which several strategies return for no rules, makes
        /// only IsEmpty true.
        /// </summary>
        public bool IsEmpty { get { return Composites != null && Composites.Length == 0; } }
        public object Code { get; private set; }
        public Exception Exception { get; private set; }
        public string Message { get; private set; }
        public RuleSeverity Severity { get; private set; }
        public IRuleExecutionResult[] Composites { get; private set; }
        public string Details { get; set; }
        public bool IsComposite { get { return Composites != null && Composites.Length > 0; } }
        public object ResultData { get; set; }
        #endregion
    }
}
