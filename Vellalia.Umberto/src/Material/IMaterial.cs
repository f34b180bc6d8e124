using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// A material of a project, filed in one material group.
    /// </summary>
    [LabelDecorator(BundleConstants.DomainTypes.Material + ".labeler", "Name", "Name", IconId = "defaulticons.page_white_text.png")]
    public interface IMaterial : IDomainBase
    {
        string Name { get; set; }

        IMaterialGroup Group { get; set; }

        MaterialType MaterialType { get; set; }

        MaterialContext Context { get; }

        IList<IMaterialProperty> Properties { get; }

        /// <summary>
        /// The running product, whose features decide how materials are kept.
        /// </summary>
        IProduct Product { get; }

        /// <summary>
        /// Adds the value of the given property specification to this material.
        /// </summary>
        IMaterialProperty AddProperty(IPropertySpecification specification);
    }
}
