namespace Ixvivex.DomainModel.MessageBus
{
	using System;

	/// <summary>
	/// This is probably a helper interface hiding DomainModelService's message bus concept
	/// by enabling a conversation to suspend message processing transparently. Conversation
	/// only asks DomainModelService for this object (and DomainModelService is there to implement it
	/// for conversation), and that way BusinessActivationService only needs to be aware of Conversation
	/// and this helper, but doesn't need to know about DomainModelService at all.
	/// </summary>
	[Obsolete("See ISuspendableMessageBus. But this helps to reduce dependencies on DomanModelService")]
	public interface IDomainModelServiceMessageBusSuspender
	{
		/// <summary>
		/// Dispose the returned object to end the suspension.
		/// </summary>
		IDisposable CreateSuspender();
	}
}
