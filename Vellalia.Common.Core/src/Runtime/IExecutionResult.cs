/*
 * Declares an execution outcome with a category, a success flag, a message, details, an optional
 * exception, and nested results when it is composite.
 */
using System;

namespace Vellalia.Common.Core.Runtime
{
    public interface IExecutionResult
    {
        ExecutionResultCategory Category { get; }

        bool Succeeded { get; }
        string Message { get; }
        string Details { get; }
        bool IsComposite { get; }
        IExecutionResult[] Composites { get; }
        Exception Exception { get; }
    }
}
