/*
 * Holds the fixed operation id that Transform, its configuration and its extension all pass to
 * their bases.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    public static class Operation
    {
        private const string Guid = "6E023EFD-0D4E-4F1C-9A3D-7216CEE40BD2";
        public static readonly ProcessOperationId Id = new ProcessOperationId(new System.Guid(Guid));
    }
}
