using System;

namespace Ixvivex.Persistence {
	public interface IConversationStatistics {
		/// <summary>
		/// Duration in milliseconds until conversation closed.
		/// </summary>
		int Duration { get; }
		/// <summary>
		/// Time stamp when conversation started
		/// </summary>
		DateTime StartedAt { get; }
		/// <summary>
		/// Time stamp when the conversation closed. Duration covers StartedAt to here in
		/// milliseconds.
		/// </summary>
		DateTime EndedAt { get; }
		/// <summary>
		/// Description of conversation (method called, who called it, etc.)
		/// </summary>
		string Description { get; }
	}
}
