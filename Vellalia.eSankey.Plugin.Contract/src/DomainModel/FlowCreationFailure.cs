/*
 * Read-only record pairing a flow with a failure type and a generic reason string; the constructor
 * stores all three as given, nulls included.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class FlowCreationFailure
    {
        public FlowCreationFailure(IFlow flow, string failureType, string genericFailureReason)
        {
            Flow = flow;
            FailureType = failureType;
            GenericFailureReason = genericFailureReason;
        }
        
        public IFlow Flow { get; }
        public string FailureType { get; }
        public string GenericFailureReason { get; }
    }
}
