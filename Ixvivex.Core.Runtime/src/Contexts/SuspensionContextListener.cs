using System;

namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// While activated, suspends its owner when the suspension context becomes active and resumes it when the
    /// context is deactivated.
    /// </summary>
    public sealed class SuspensionContextListener
    {
        private readonly ISuspensionContextAware m_Owner;
        private readonly IContextService m_ContextService;
        private bool m_Activated;

        public SuspensionContextListener(ISuspensionContextAware owner, IContextService contextService)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            if (contextService == null)
                throw new ArgumentNullException("contextService");

            m_Owner = owner;
            m_ContextService = contextService;
        }

        /// <summary>
        /// Starts listening; an owner whose suspension context is already active is suspended at once.
        /// </summary>
        public void Activate()
        {
            if (m_Activated)
                return;

            m_Activated = true;
            m_ContextService.ActiveContextChanged += OnActiveContextChanged;

            if (m_ContextService.IsActive(Constants.Extensions.Contexts.SuspensionContextId))
                m_Owner.Suspend();
        }

        public void Deactivate()
        {
            if (!m_Activated)
                return;

            m_Activated = false;
            m_ContextService.ActiveContextChanged -= OnActiveContextChanged;
        }

        private void OnActiveContextChanged(object sender, ContextChangedEventArgs e)
        {
            if (e.Context == null || e.Context.Id != Constants.Extensions.Contexts.SuspensionContextId)
                return;

            if (e.Context.Active)
                m_Owner.Suspend();
            else
                m_Owner.Resume();
        }
    }
}
