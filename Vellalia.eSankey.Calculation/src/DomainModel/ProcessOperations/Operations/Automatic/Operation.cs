/*
 * Holds the fixed operation id that Automatic, its configuration and its extension all pass to
 * their bases.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
    public static class Operation
    {
        private const string Guid = "1F9667DD-EA8B-4C05-975F-9A8C5C84E5F3";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new System.Guid(Guid));
    }
}
