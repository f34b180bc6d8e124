/*
 * Reports whether the domain model is in the middle of an update or a resume, based on message bus
 * events it listens to after Start. An update is tracked only while a project is active with an
 * open conversation, and the tracked operation is watched until its Status becomes Complete.
 * TransactionFinished is raised when a tracked operation completes outside a resume, and at every
 * resume end; a completion that happens during a resume is deferred to that resume's end. Stop
 * detaches the bus handlers and the operation handler.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Common.Caching
{
    internal class UmbertoCacheUpdateDelayManager : IUmbertoCacheUpdateDelayManager
    {
        private readonly IDomainModelService m_DomainModelService;
        private readonly IProjectLifecycleSupport m_ProjectLifecycleSupport;

        /// <summary>
        /// Set between BeginResume and EndResume. While it is set, operation completion does not
        /// raise TransactionFinished.
        /// </summary>
        private bool m_ResumeStarted;

        /// <summary>
        /// The operation from the last qualifying BeginUpdate. A non-null value makes
        /// TransactionActive true; the field is cleared when the operation reports Complete.
        /// </summary>
        private IOperation m_CurrentOperation;

        public UmbertoCacheUpdateDelayManager(IDomainModelService domainModelService,
            IProjectLifecycleSupport projectLifecycleSupport)
        {
            if (domainModelService == null)
                throw new ArgumentNullException(nameof(domainModelService));
            if (projectLifecycleSupport == null)
                throw new ArgumentNullException(nameof(projectLifecycleSupport));

            m_DomainModelService = domainModelService;
            m_ProjectLifecycleSupport = projectLifecycleSupport;
        }

        public event EventHandler<EventArgs> TransactionFinished;

        public bool TransactionActive => m_CurrentOperation != null;

        /// <summary>
        /// True during a tracked update or a resume. For example, it stays true after an operation
        /// completes if a resume is still in progress.
        /// </summary>
        public bool Delaying => TransactionActive || m_ResumeStarted;

        public void Start()
        {
            m_DomainModelService.MessageBus.BeginUpdate += MessageBusOnBeginUpdate;
            m_DomainModelService.MessageBus.BeginResume += MessageBusOnBeginResume;
            m_DomainModelService.MessageBus.EndResume += MessageBusOnEndResume;
        }

        public void Stop()
        {
            m_DomainModelService.MessageBus.BeginUpdate -= MessageBusOnBeginUpdate;
            m_DomainModelService.MessageBus.BeginResume -= MessageBusOnBeginResume;
            m_DomainModelService.MessageBus.EndResume -= MessageBusOnEndResume;

            if (m_CurrentOperation != null)
                m_CurrentOperation.PropertyChanged -= CurrentOperationOnPropertyChanged;
        }

        private void MessageBusOnBeginUpdate(object sender, BeginUpdateEventArgs beginUpdateEventArgs)
        {
            // Updates are ignored when there is no active project or no open conversation, which
            // leaves TransactionActive false for them.
            if (m_ProjectLifecycleSupport.ActiveProject == null ||
                !m_ProjectLifecycleSupport.ActiveProject.DomainModelStore.IsConversationActive)
                return;

            m_CurrentOperation = beginUpdateEventArgs.UpdateStatus;
            m_CurrentOperation.PropertyChanged += CurrentOperationOnPropertyChanged;
        }

        private void MessageBusOnBeginResume(object sender, EventArgs eventArgs)
        {
            m_ResumeStarted = true;
        }

        private void MessageBusOnEndResume(object sender, EventArgs e)
        {
            // Raised on every resume end, which also covers any completion that was deferred while
            // resuming.
            m_ResumeStarted = false;

            RaiseTransactionFinished();
        }

        private void CurrentOperationOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a Status change to Complete ends tracking. The handler is detached before the
            // field is cleared, and the event is left to EndResume when a resume is running.
            if (propertyChangedEventArgs.PropertyName != "Status" || m_CurrentOperation == null ||
                m_CurrentOperation.Status != OperationStatus.Complete)
                return;

            m_CurrentOperation.PropertyChanged -= CurrentOperationOnPropertyChanged;
            m_CurrentOperation = null;

            if (!m_ResumeStarted)
                RaiseTransactionFinished();
        }

        private void RaiseTransactionFinished()
        {
            TransactionFinished.InvokeSafe(this, EventArgs.Empty);
        }
    }
}
