/*
 * Fixed identifier that Merge, MergeConfiguration and MergeExtension use to tag the merge
 * operation.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    public static class Operation
    {
        private const string Guid = "3A072DAF-DCD1-4B39-A040-FEF67B3282F7";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new Guid(Guid));
    }
}
