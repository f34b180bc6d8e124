using System;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// A node of a project's material or cost type group tree.
    /// </summary>
    [LabelDecorator(BundleConstants.DomainTypes.MaterialGroup + ".labeler", "Name", "Description", IconId = "defaulticons.page_white_text.png")]
    public interface IMaterialGroup : IDomainBase
    {
        Guid Guid { get; }

        string Name { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Null for the root of a tree.
        /// </summary>
        IMaterialGroup Parent { get; }

        IProject Project { get; }

        /// <summary>
        /// Null for a group without an MFCA role of its own, e.g. a root or a loss subgroup.
        /// </summary>
        MfcaMaterialGroupType? GroupType { get; }

        bool IsCostTypeGroup { get; }

        /// <summary>
        /// True for the emissions group and every group below it.
        /// </summary>
        bool IsEmissionGroup { get; }

        /// <summary>
        /// True for the material losses group and every group below it.
        /// </summary>
        bool IsMaterialLossGroup { get; }
    }
}
