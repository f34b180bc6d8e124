using System;

namespace Vellalia.Umberto.Project
{
    /// <summary>
    /// Knows the project the user works on and tells when it changes.
    /// </summary>
    public interface IProjectLifecycleSupport
    {
        /// <summary>
        /// Null while no project database is open.
        /// </summary>
        IProject ActiveProject { get; }

        event EventHandler<ProjectActivationEventArgs> ProjectActivationChanged;
    }
}
