/*
 * Result of TryCreateComputedFlows: a success flag, failures keyed by flow, and failure reasons
 * keyed by a failure-type string.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IFlowCreationResult
    {
        IReadOnlyDictionary<IFlow, FlowCreationFailure> FailuresByFlow { get;}

        IReadOnlyDictionary<string, string> GenericFailureReasonsByFailureType { get; }


        bool Succeeded { get; }
    }
}
