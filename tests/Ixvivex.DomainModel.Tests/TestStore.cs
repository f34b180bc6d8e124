/*
 * TestStore satisfies IDomainModelStore with fixed identity values and no database behind it. Only
 * Activator, MessageBus and ExtendingPropertyService hold state, and setting MessageBus also
 * passes the bus on to the current activator. Repositories, conversations, queries and
 * conversation execution all throw NotSupportedException. The raise methods do nothing, and
 * nothing here raises the declared events.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.DomainModel.Tests
{
    /// <summary>
    /// A store without a database: it holds the activator the domain model service prepares and the
    /// message bus the persistence service would hand it. Conversations are the database stores'.
    /// </summary>
    internal sealed class TestStore : IDomainModelStore
    {
        /// <summary>
        /// The bus has a backing field because the setter also updates the activator.
        /// </summary>
        private IMessageBus m_MessageBus;

        public TestStore()
        {
            // The constructor creates the activator so the MessageBus setter always has one. If
            // Activator is later set to null, setting MessageBus throws NullReferenceException. An
            // activator swapped in after the bus only gets the bus when MessageBus is set again.
            Activator = new DefaultDomainActivator();
        }

        public string Id
        {
            get { return "ixvivex.domainModel.tests.store"; }
        }

        public string Name
        {
            get { return "Test store"; }
        }

        public string Description
        {
            get { return null; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public IDomainActivator Activator { get; set; }

        public IMessageBus MessageBus
        {
            get { return m_MessageBus; }
            set
            {
                m_MessageBus = value;
                Activator.MessageBus = value;
            }
        }

        public IExtendingPropertyService ExtendingPropertyService { get; set; }

        public string FileName
        {
            get { return null; }
        }

        /// <summary>
        /// No conversation is ever active: this reports false and ActiveConversation reports null.
        /// </summary>
        public bool IsConversationActive
        {
            get { return false; }
        }

        public IConversation ActiveConversation
        {
            get { return null; }
        }

        /// <summary>
        /// The events exist only to satisfy the interface.
        /// </summary>
        public event EventHandler Closing;
        public event EventHandler Closed;
        public event EventHandler<EventArgs> TransactionStarting;
        public event EventHandler<EventArgs> TransactionEnding;

        /// <summary>
        /// Any read through a repository, conversation or query throws, so tests using this store
        /// have to work through the activator and message bus alone.
        /// </summary>
        public TRepository GetDomainRepository<TRepository>() where TRepository : class { throw new NotSupportedException(); }
        public IConversation BeginConversation() { throw new NotSupportedException(); }
        public IConversation BeginConversation(string description) { throw new NotSupportedException(); }
        public IConversation BeginConversation(string description, bool suspendMessages) { throw new NotSupportedException(); }
        public IConversation BeginConversation(string description, bool suspendMessages, bool discardEvents) { throw new NotSupportedException(); }
        public IReadOnlyConversation BeginOrReuseReadOnlyConversation() { throw new NotSupportedException(); }
        public IReadOnlyConversation BeginOrReuseReadOnlyConversation(string description) { throw new NotSupportedException(); }
        public bool BeginOrReuseConversation(out IConversation activeConversation) { throw new NotSupportedException(); }
        public bool BeginOrReuseConversation(string description, out IConversation activeConversation) { throw new NotSupportedException(); }
        public bool BeginOrReuseConversation(string description, bool suspendMessages, out IConversation activeConversation) { throw new NotSupportedException(); }
        public bool BeginOrReuseConversation(string description, bool suspendMessages, bool discardEvents, out IConversation activeConversation) { throw new NotSupportedException(); }
        public IList<object> Query(object queryObject) { throw new NotSupportedException(); }
        public IList<TInstance> Query<TInstance>(object queryObject) { throw new NotSupportedException(); }
        /// <summary>
        /// Closing the store through these methods does nothing.
        /// </summary>
        public void RaiseClosingEvent() { }
        public void RaiseClosedEvent() { }
        public void ExecuteConversation(ConversationExecutionData conversationExecutionData) { throw new NotSupportedException(); }
        public void ExecuteConversation(Action<ConversationExecutionArgs> action, string description) { throw new NotSupportedException(); }
    }
}
