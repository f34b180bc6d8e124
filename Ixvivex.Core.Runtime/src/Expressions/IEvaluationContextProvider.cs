using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Provides variables for evaluation contexts (extension of <c>ixvivex.core.runtime.evaluationContextProviders</c>).
    /// </summary>
    public interface IEvaluationContextProvider
    {
        IEvaluationContext CreateContext();

        /// <summary>
        /// Gets the names of the variables (sources) the provider provides.
        /// </summary>
        IEnumerable<string> CollectSources();

        event EventHandler<ContextSourceChangedArgs> SourceChanged;
    }
}
