using System.Threading;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a static, thread-safe transient id generator. 
	/// </summary>
	public static class TransientIdGenerator
	{
		/// <summary>
		/// Starts at -1 so the first id is 0.
		/// </summary>
		private static long _current = -1;

		/// <summary>
		/// Gets the next available id.
		/// </summary>
		public static long Next()
		{
			// Atomic, so concurrent callers never receive the same id.
			return Interlocked.Increment( ref _current );
		}
	}
}
