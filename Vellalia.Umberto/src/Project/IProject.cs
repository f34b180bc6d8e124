/*
 * Contract of a project: a name and a description shown by its labeler, and its list of material
 * flow network models, which is changed in place.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.Project
{
    /// <summary>
    /// The root object of a project database.
    /// </summary>
    [LabelDecorator(BundleConstants.DomainTypes.Project + ".labeler", "Name", "Description", IconId = "defaulticons.page_white_text.png")]
    public interface IProject : IDomainBase
    {
        string Name { get; set; }

        string Description { get; set; }

        IList<IModel> Models { get; }
    }
}
