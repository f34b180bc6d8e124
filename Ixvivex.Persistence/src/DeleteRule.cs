using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Iesi.Collections;
using Iesi.Collections.Generic;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents the <see cref = "T:Ixvivex.Persistence.DeleteRule`1" /> base class. Typically you do derive from this class <see cref = "CanDeleteRule{T}" /> to create your self <see cref = "IDeleteRule" /> rules.
	/// </summary>
	public abstract class DeleteRule<T> : IDeleteRule
	{
		#region Constructors

		/// <summary>
		/// The id is kept as given and returned unchanged by Id.
		/// </summary>
		protected DeleteRule([Localizable(false)] string id)
		{
			m_Id = id;
		}

		#endregion

		#region Implementation of IRuntimePart

		/// <summary>
		/// 	Gets the runtime type of the object the custom delete rule is associated with.
		/// </summary>
		public Type TargetType => typeof(T);

		#endregion

		#region Implementation of IDeleteRule

		/// <summary>
		/// Must be set before any evaluation call, otherwise InvalidOperationException is thrown.
		/// </summary>
		public INHibernateConversation Conversation { get; set; }

		public bool CanEvaluate(ISet target)
		{
			// Never returns false: it returns true or throws, so it only checks preconditions.
			return EnsureRuleIsSetupProperly(target);
		}

		public ISet EvaluateCascadeDelete(ISet target)
		{
			// Preconditions are checked before the derived evaluation runs, so overrides can rely
			// on a non-null target and Conversation.
			EnsureRuleIsSetupProperly(target);
			return DoEvaluateCascadeDelete(target);
		}

		public ISet EvaluateNullableReferences(ISet target)
		{
			EnsureRuleIsSetupProperly(target);
			return DoEvaluateNullableReferences(target);
		}

		public string Id => m_Id;

		#endregion

		#region Implementation Details

		private bool EnsureRuleIsSetupProperly(ISet target)
		{
			// Target is checked before Conversation, so a null target reports
			// ArgumentNullException even when no conversation is set.
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (Conversation == null)
			{
				throw new InvalidOperationException(Persistence.Resources.Messages.DeleteRuleNoConversationSet);
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Null an object reference.
		/// </summary>
		/// <param name="domainInstance">obj that has been deleted</param>
		public abstract void SetReferenceToNull(object domainInstance);

		/// <summary>
		/// Method to override to have a reference nulled
		/// </summary>
		protected abstract ISet DoEvaluateNullableReferences(ISet target);

		/// <summary>
		/// Method to override to have cascading deletes.
		/// </summary>
		protected abstract ISet DoEvaluateCascadeDelete(ISet target);

		#region Instance Fields

		/// <summary>
		/// The unique id of the <see cref="DeleteRule{T}" />.
		/// </summary>
		private readonly string m_Id;

		#endregion
	}
}
