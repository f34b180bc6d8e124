/*
 * Immutable payload of ProjectActivationChanged, holding what happened and to which project.
 */
using System;

namespace Vellalia.Umberto.Project
{
    public class ProjectActivationEventArgs : EventArgs
    {
        private readonly ActivationType m_ActivationType;
        private readonly IProject m_Project;

        /// <summary>
        /// On deactivation the project is still passed in, although ActiveProject is already null
        /// when listeners receive the event.
        /// </summary>
        public ProjectActivationEventArgs(ActivationType activationType, IProject project)
        {
            m_ActivationType = activationType;
            m_Project = project;
        }

        public ActivationType ActivationType
        {
            get { return m_ActivationType; }
        }

        /// <summary>
        /// The project that was activated or deactivated.
        /// </summary>
        public IProject Project
        {
            get { return m_Project; }
        }
    }
}
