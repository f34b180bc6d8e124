namespace Ixvivex.DomainModel
{
	using System.Collections.Generic;

	/// <summary>
	/// Represents a read-only conversation.
	/// </summary>
	public interface IReadOnlyConversation
	{
		/// <summary>
		/// Text that describes the conversation, settable by the caller.
		/// </summary>
		string Description { get; set; }

		IList<object> Query(object queryObject);

		/// <summary>
		/// Typed form of the query.
		/// </summary>
		IList<TInstance> Query<TInstance>(object queryObject);
	}
}
