/*
 * An execution outcome: category, success flag, message, details and exception, and for a
 * composite result the nested results in Composites.
 */
using System;

namespace Ixvivex.Core.Runtime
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
