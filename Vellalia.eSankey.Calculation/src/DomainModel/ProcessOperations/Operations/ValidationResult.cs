/*
 * Pairs a severity with a message. The static helpers create the three common severities.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    public class ValidationResult
    {
        public ValidationSeverity Severity { get; }

        public string Message { get; }

        public ValidationResult(ValidationSeverity severity, string message)
        {
            Severity = severity;
            Message = message;
        }

        /// <summary>
        /// A success result carries an empty message rather than null.
        /// </summary>
        public static ValidationResult CreateSuccessResult()
        {
            return new ValidationResult(ValidationSeverity.OK, string.Empty);
        }

        public static ValidationResult CreateErrorResult(string message)
        {
            return new ValidationResult(ValidationSeverity.Error, message);
        }

        public static ValidationResult CreateWarningResult(string message)
        {
            return new ValidationResult(ValidationSeverity.Warning, message);
        }
    }
}
