/*
 * Fixed identifier that Split, SplitConfiguration and SplitExtension use to tag the split
 * operation.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    public static class Operation
    {
        private const string Guid = "003BDB6F-6F36-4361-83B3-E7709AD1DA04";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new Guid(Guid));
    }
}
