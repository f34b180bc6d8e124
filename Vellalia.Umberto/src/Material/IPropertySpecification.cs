using System;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Master data that defines a property the objects of its scope can carry.
    /// </summary>
    [LabelDecorator(BundleConstants.DomainTypes.PropertySpecification + ".labeler", "Name", "Name", IconId = "defaulticons.page_white_text.png")]
    public interface IPropertySpecification : IDomainBase
    {
        Guid Guid { get; }

        string Name { get; set; }

        MaterialPropertyScope Scope { get; }
    }
}
