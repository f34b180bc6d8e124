using Ixvivex.DomainModel;

namespace Vellalia.Umberto.Project
{
    /// <summary>
    /// Builds a new project with everything a project of its edition starts with.
    /// </summary>
    public interface IProjectBuilder : IDomainInstanceBuilder
    {
        IProject BuildProject(bool saveInstance);
    }
}
