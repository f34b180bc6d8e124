/*
 * Delete rule bound to one target type and to a conversation: it says which sets it can evaluate,
 * returns sets for cascade deletion and nullable references, and nulls a reference on an instance.
 */
using System;
using Ixvivex.DomainModel;
using Iesi.Collections;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	public interface IDeleteRule : IRuntimePart {
		INHibernateConversation Conversation { get; set; }

		bool CanEvaluate(ISet target);
		ISet EvaluateCascadeDelete(ISet target);
		ISet EvaluateNullableReferences(ISet target);

		void SetReferenceToNull(object domainInstance);

		Type TargetType { get; }
	}
}
