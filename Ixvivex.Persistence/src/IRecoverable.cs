using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	/// <summary>
	/// Interface for an object made recoverable. This interface also extends <see cref="IPersistable"/>.
	/// NOTE: Using this interface a persistent object can be marked as deleted. It will not be removed from the database.
	/// </summary>
	public interface IRecoverable: IPersistable {
		/// <summary>
		/// Returns the <see cref="bool"/> value that specify if domain object is
		/// currently marked as deleted.
		/// </summary>
		bool Deleted { get; }

		/// <summary>
		/// Returns the <see cref="int"/> value that specifies delete revision number.
		/// deleteRevision is incremented by each Delete and Undelete call and thus number is always uneven after
		/// call to Delete().
		/// </summary>
		int DeleteRevision { get; }

		/// <summary>
		/// Marks <see cref="IRecoverable"/> object as deleted.
		/// </summary>
		/// <param name="index">
		/// Argument used to make sure above object does not share the same value
		/// on 'Name' field with any other object.
		/// </param>
		void Delete(int index);

		/// <summary>
		/// Marks <see cref="IRecoverable"/> object as undeleted.
		/// </summary>
		void Undelete();
	}
}
