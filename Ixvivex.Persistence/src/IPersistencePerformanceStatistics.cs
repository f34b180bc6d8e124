using System.Collections.Generic;
using Iesi.Collections;

namespace Ixvivex.Persistence {
	public interface IPersistencePerformanceStatistics {
		int NumberOfConversations { get; }
		/// <summary>
		/// Requested and created read-only conversations are counted separately. Their difference
		/// shows how many requests did not create a new one.
		/// </summary>
		int NumberOfReadOnlyConversationsRequested { get; }
		int NumberOfReadOnlyConversationsCreated { get; }

		IEnumerable<string> OrphanedConversations { get; }

		/// <summary>
		/// Returns the performance service statistics, if activated in the back end.
		/// </summary>
		IEnumerable<KeyValuePair<string, object>> PersistenceBackEndStatistics { get; }

    /// <summary>
    /// The ConversationStatistics hold data about past conversations
    /// </summary>
    ICollection<IConversationStatistics> ConversationStatistics { get; }
	}
}
