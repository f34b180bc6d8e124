/*
 * Implements every step of the conversation chain in one mutable object. ForStoreOf, Before,
 * Finally and OnCatched each store their argument and return this, so calling the same step again
 * replaces the earlier action. Do then runs the stored actions around the caller's action inside a
 * conversation of the chosen store. ForStoreOf must therefore be called before Do.
 */
namespace Ixvivex.DomainModel.Conversations.Dsl
{
	using System;

	using Ixvivex.Core.Utilities;

	internal class WithConversation : IWithConversation, IWithConversationForStoreOf, IWithConversationDo, IWithConversationBefore, IWithConversationFinally, IWithConversationOnCatched
	{
		private readonly string m_Id;
		private Action m_Before;
		private Action m_Finally;
		private Action<Exception> m_OnCatched;
		private IDomainModelStoreAware m_StoreAware;

		public WithConversation([NotNull] string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentException("Argument is null or empty", "id");
			}

			m_Id = id;
		}

		public IWithConversationForStoreOf ForStoreOf([NotNull] IDomainModelStoreAware storeAware)
		{
			if (storeAware == null)
			{
				throw new ArgumentNullException("storeAware");
			}

			m_StoreAware = storeAware;
			return this;
		}

		public void Do([NotNull] Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// Before runs ahead of the try. If it throws, no conversation starts and Finally does
			// not run.
			if (m_Before != null)
			{
				m_Before.Invoke();
			}

			try
			{
				IConversation conversation;
				// The id serves as the conversation description. A true result means this call
				// started the conversation, so only then does Do commit or roll back; a reused
				// conversation is left to whoever began it.
				bool commitRollback = m_StoreAware.DomainModelStore.BeginOrReuseConversation(m_Id, false, out conversation);
				try
				{
					action.Invoke();
					if (commitRollback)
					{
						conversation.Commit();
					}
				}
				catch (Exception ex)
				{
					if (m_OnCatched != null)
					{
						m_OnCatched.Invoke(ex);
					}

					if (commitRollback && conversation != null)
					{
						conversation.Rollback();
					}

					// Rethrowing keeps the original stack trace after the handler and the rollback
					// have run.
					throw;
				}
			}
			finally
			{
				if (m_Finally != null)
				{
					m_Finally.Invoke();
				}
			}
		}

		public IWithConversationBefore Before([NotNull] Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			m_Before = action;
			return this;
		}

		public IWithConversationOnCatched OnCatched([NotNull] Action<Exception> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			m_OnCatched = action;
			return this;
		}

		public IWithConversationFinally Finally([NotNull] Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			m_Finally = action;
			return this;
		}
	}
}
