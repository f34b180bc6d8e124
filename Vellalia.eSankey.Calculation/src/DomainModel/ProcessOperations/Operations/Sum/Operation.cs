/*
 * Fixed identifier that Sum, SumConfiguration and SumExtension use to tag the sum operation.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    public static class Operation
    {
        private const string Guid = "BD4E114F-E6BD-4B68-A734-9DC0CFA93A1A";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new Guid(Guid));
    }
}
