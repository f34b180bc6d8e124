using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// A material flow network of a project.
    /// </summary>
    [LabelDecorator(BundleConstants.DomainTypes.Model + ".labeler", "Name", "Name", IconId = "defaulticons.page_white_text.png")]
    public interface IModel : IDomainBase
    {
        string Name { get; set; }

        IProject Project { get; }
    }
}
