/*
 * A stored project that keeps a name, a description and its models; the name and description
 * setters raise the undoable change events, so each edit is one undo step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.Project
{
    [DomainType(BundleConstants.DomainTypes.Project, BundleConstants.Bundles.Project, typeof(IProject), typeof(Project), Name = "Project")]
    public class Project : UndoableDomainBase, IProject
    {
        private string m_Name;
        private string m_Description;
        /// <summary>
        /// Created empty with the object and never replaced; adding or removing models changes this
        /// list directly and raises no property change here, so it records no undo step of its own.
        /// </summary>
        private IList<IModel> m_Models = new List<IModel>();

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Name
        {
            get { return m_Name; }
            set
            {
                RaisePropertyChanging("Name", m_Name, value);
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Description
        {
            get { return m_Description; }
            set
            {
                RaisePropertyChanging("Description", m_Description, value);
                string oldValue = m_Description;
                m_Description = value;
                RaisePropertyChanged("Description", oldValue, value);
            }
        }

        public IList<IModel> Models
        {
            get { return m_Models; }
        }
    }
}
