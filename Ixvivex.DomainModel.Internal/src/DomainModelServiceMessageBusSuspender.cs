/*
 * Hands out disposable scopes that suspend the domain model service's message bus and resume it on
 * dispose. The bus must be an ISuspendableMessageBus, or the cast in the scope's constructor
 * throws InvalidCastException. Nested scopes work because a scope resumes the bus only if the bus
 * was not already suspended when the scope began, and only on its first Dispose.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.DomainModel.Internal
{
    [Component(typeof (IDomainModelServiceMessageBusSuspender), typeof (DomainModelServiceMessageBusSuspender), "ixvivex.domainModel.components.messageBusSuspender", "ixvivex.domainModel.internal")]
    public class DomainModelServiceMessageBusSuspender : IDomainModelServiceMessageBusSuspender
    {
        private readonly IDomainModelService m_Service;

        public DomainModelServiceMessageBusSuspender(IDomainModelService service)
        {
            m_Service = service;
        }

        public IDisposable CreateSuspender()
        {
            return new Suspend(m_Service);
        }

        private class Suspend : IDisposable
        {
            private readonly IDomainModelService m_Service;
            private readonly bool m_WasSuspended;
            private bool m_Disposed;

            public Suspend(IDomainModelService service)
            {
                m_Service = service;

                // Reading MessageBus creates the bus if it does not exist yet.
                var suspendableMessageBus = (ISuspendableMessageBus) m_Service.MessageBus;

                m_WasSuspended = suspendableMessageBus.IsSuspended;
                suspendableMessageBus.Suspend(true);
            }

            public void Dispose()
            {
                if (!m_WasSuspended && !m_Disposed)
                {
                    m_Disposed = true;
                    ((ISuspendableMessageBus) m_Service.MessageBus).Resume(true);
                }
            }
        }
    }
}
