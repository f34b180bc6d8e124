using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A ConsistencyValidationResult holds the severity and a related message usually indicating
    /// what is inconsistent and if it has been repaired.
    /// </summary>
    public class ConsistencyValidationResult
    {
        /// <summary>
        /// Gets or sets the severity of the validation result.
        /// </summary>
        public Severity Severity
        {
            // No range is enforced here; callers decide how the severity is used.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets message explaining the result in more detail.
        /// </summary>
        public string Message
        {
            // May be null when no message was set, so readers should not assume text is present.
            get;
            set;
        }

        /// <summary>
        /// Shows wether or not the inconsistency has been repaired.
        /// </summary>
        public bool Repaired
        {
            // Defaults to false, so a result counts as unrepaired unless a check sets this
            // explicitly.
            get;
            set;
        }
    }
}
