using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// A material flow network of a project.
    /// </summary>
    public interface IModel : IDomainBase
    {
        string Name { get; set; }

        IProject Project { get; }
    }
}
