/*
 * A named material flow network kept as a domain type; setting Name goes through the undoable
 * change events, so each rename runs in an auto conversation and becomes one undo step.
 */
using System.ComponentModel;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    [DomainType(BundleConstants.DomainTypes.Model, BundleConstants.Bundles.MaterialFlowNetwork, typeof(IModel), typeof(Model), Name = "Model")]
    public class Model : UndoableDomainBase, IModel
    {
        private string m_Name;
        private IProject m_Project;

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

        public IProject Project
        {
            get { return m_Project; }
            // This setter raises no change events, so assigning the project begins no auto
            // conversation and records no undo step.
            internal set { m_Project = value; }
        }
    }
}
