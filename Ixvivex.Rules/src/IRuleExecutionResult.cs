/*
 * Result model for rule runs: severity levels, and a result carrying message, code, exception,
 * data and nested composite results.
 */
using System;

namespace Ixvivex.Rules
{
    public enum RuleSeverity
    {
        Info,
        Warning,
        Error
    }

    public interface IRuleExecutionResult
    {
        bool Succeeded { get; }
        bool IsEmpty { get; }
        object Code { get; }
        Exception Exception { get; }
        string Message { get; }
        RuleSeverity Severity { get; }
        IRuleExecutionResult[] Composites { get; }
        string Details { get; set; }
        bool IsComposite { get; }
        object ResultData { get; set; }

    }
}
