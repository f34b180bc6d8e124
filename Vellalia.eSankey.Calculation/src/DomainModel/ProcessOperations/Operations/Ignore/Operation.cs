/*
 * Holds the fixed operation id that Ignore, its configuration and its extension all pass to their
 * bases.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
    public static class Operation
    {
        private const string Guid = "DD1687A8-E6A4-4336-8611-C1002CDBB489";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new System.Guid(Guid));
    }
}
