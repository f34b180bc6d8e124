using System;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// The value of one property specification for one material.
    /// </summary>
    public interface IMaterialProperty : IDomainBase
    {
        IMaterial Material { get; }

        Guid SpecificationGuid { get; }

        bool BooleanValue { get; set; }
    }
}
