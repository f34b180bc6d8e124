using System;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Master data that defines a property the objects of its scope can carry.
    /// </summary>
    public interface IPropertySpecification : IDomainBase
    {
        Guid Guid { get; }

        string Name { get; set; }

        MaterialPropertyScope Scope { get; }
    }
}
