/*
 * Tracks the single active project and raises ProjectActivationChanged when it changes. Once
 * started, it listens to the message bus: an opened project store activates its first project, a
 * created project is activated when none is active, and any other store event on the active
 * project's store deactivates it. StartCore also activates a project from a store that is already
 * open. The first project activated stays active until it is deactivated.
 */
using System;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Vellalia.Umberto.BusinessLayer;

namespace Vellalia.Umberto.Project
{
    /// <summary>
    /// The project of the open project database is the active one: it is activated when its store
    /// opens, or when it is built in a new store, and deactivated when its store closes.
    /// </summary>
    [Service(typeof(IProjectLifecycleSupport), typeof(ProjectLifecycleSupport), BundleConstants.Extensions.ProjectLifecycleSupport, BundleConstants.Bundles.Project)]
    internal class ProjectLifecycleSupport : Service, IProjectLifecycleSupport
    {
        private readonly IDomainModelService m_DomainModelService;

        /// <summary>
        /// Set only by Activate and cleared only by a store event other than Opened on its own
        /// store; ActiveProject reads it.
        /// </summary>
        private IProject m_ActiveProject;

        public ProjectLifecycleSupport(IDomainModelService domainModelService)
        {
            if (domainModelService == null)
                throw new ArgumentNullException(nameof(domainModelService));

            m_DomainModelService = domainModelService;
        }

        public IProject ActiveProject
        {
            get { return m_ActiveProject; }
        }

        public event EventHandler<ProjectActivationEventArgs> ProjectActivationChanged;

        protected override void StartCore()
        {
            base.StartCore();
            m_DomainModelService.MessageBus.DomainModelStoreChanged += MessageBusOnDomainModelStoreChanged;
            m_DomainModelService.MessageBus.ItemCreated += MessageBusOnItemCreated;

            // A project database reopened at start may already be there.
            foreach (IDomainModelStore store in m_DomainModelService.GetProjectStores())
                ActivateProjectOf(store);
        }

        protected override void StopCore()
        {
            // Unsubscribes both handlers, so after stopping, ActiveProject keeps its last value
            // and no further events are raised.
            m_DomainModelService.MessageBus.DomainModelStoreChanged -= MessageBusOnDomainModelStoreChanged;
            m_DomainModelService.MessageBus.ItemCreated -= MessageBusOnItemCreated;
            base.StopCore();
        }

        private void MessageBusOnDomainModelStoreChanged(object sender, DomainModelStoreChangedEventArgs e)
        {
            if (e.EventType == DomainModelStoreEventType.Opened)
            {
                // Stores that are not project stores are ignored when they open.
                if (m_DomainModelService.GetProjectStores().Contains(e.AffectedStore))
                    ActivateProjectOf(e.AffectedStore);
            }
            else if (m_ActiveProject != null && ReferenceEquals(m_ActiveProject.DomainModelStore, e.AffectedStore))
            {
                // The field is cleared before the event is raised, so handlers already see no
                // active project.
                IProject project = m_ActiveProject;
                m_ActiveProject = null;
                RaiseProjectActivationChanged(ActivationType.Projectdeactivated, project);
            }
        }

        /// <summary>
        /// A new project database has no project when its store opens; its project is activated
        /// once it has been built.
        /// </summary>
        private void MessageBusOnItemCreated(object sender, ItemCreatedEventArgs e)
        {
            var project = e.Item as IProject;
            // A project created while another one is active is not activated, and nothing is
            // raised.
            if (project != null && m_ActiveProject == null)
                Activate(project);
        }

        private void ActivateProjectOf(IDomainModelStore store)
        {
            // Keeps the current project; with two project stores open at start, only the first
            // store's project becomes active.
            if (m_ActiveProject != null)
                return;

            // Takes the first project the query returns; a new database that has no project yet
            // gives null and activates nothing.
            IProject project = store.BeginOrReuseReadOnlyConversation().Query<IProject>("from Project").FirstOrDefault();
            if (project != null)
                Activate(project);
        }

        private void Activate(IProject project)
        {
            m_ActiveProject = project;
            RaiseProjectActivationChanged(ActivationType.Projectactivated, project);
        }

        private void RaiseProjectActivationChanged(ActivationType activationType, IProject project)
        {
            ProjectActivationChanged.InvokeSafe(this, new ProjectActivationEventArgs(activationType, project));
        }
    }
}
