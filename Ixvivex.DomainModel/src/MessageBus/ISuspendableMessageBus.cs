namespace Ixvivex.DomainModel.MessageBus
{
	using System;

	/// <summary>
	/// Actually this interface is not needed anymore. Instead of suspending the message bus or discarding
	/// events (mainly done for performance reasons) MessageBus clients should make use of the
	/// <c>BeginUpdate</c> message/event to decide if they want to follow the events of a given operation.
	/// </summary>
	[Obsolete("Actually this interface is not needed anymore. Instead of suspending the message bus or discarding events (mainly done for performance reasons) MessageBus clients should make use of the BeginUpdate message/event to decide if they want to follow the events of a given operation. (TB)")]
	public interface ISuspendableMessageBus : IMessageBus
	{
		/// <summary>
		/// Tells whether the bus is suspended.
		/// </summary>
		bool IsSuspended { get; }

		bool DiscardEvents { get; }

		/// <summary>
		/// With discardEvents true the held events are dropped.
		/// </summary>
		void Suspend(bool discardEvents);

		void Resume(bool success);
  }
}
