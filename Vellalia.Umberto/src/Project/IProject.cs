using System.Collections.Generic;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.Project
{
    /// <summary>
    /// The root object of a project database.
    /// </summary>
    public interface IProject : IDomainBase
    {
        string Name { get; set; }

        string Description { get; set; }

        IList<IModel> Models { get; }
    }
}
