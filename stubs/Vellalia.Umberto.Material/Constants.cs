// Stand-in for Vellalia.Umberto.Material.Constants of the Umberto host program: identifiers of the
// material model's property specifications. The host's own values are not in the repo; the
// identifier here is this stand-in's own.
using System;

namespace Vellalia.Umberto.Material
{
    public static class Constants
    {
        /// <summary>
        /// Identifies the property specification of the IPCC 2013 GWP 100a weighting factor.
        /// </summary>
        public static readonly Guid Ipcc2013Gwp100APropertySpecificationGuidInstance = new Guid("8f266f97-5b93-4ce9-b559-9bc30f566f03");
    }
}
