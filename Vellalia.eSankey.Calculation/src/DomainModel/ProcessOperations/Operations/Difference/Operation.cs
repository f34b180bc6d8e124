/*
 * Holds the fixed operation id that Difference, its configuration and its extension all pass to
 * their bases.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
    public static class Operation
    {
        private const string Guid = "BD86D13E-B322-4BBE-9DDC-39E597AB20EB";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new System.Guid(Guid));
    }
}
