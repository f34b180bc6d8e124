using System.IO;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a normalizer that hides the fact that windows specific network paths can be handled differently on a lower level i.e.: \\server\share vs. "\\\\server\\share"
	/// </summary>
	public static class DatabaseFileNameNormalizer
	{
		/// <summary>
		/// Normalizes the database file name for network paths.
		/// </summary>
		/// <param name="databaseFileName">The database file name to normalize.</param>
		public static string ForNetworkPath( string databaseFileName )
		{
			if ( IsNetworkPath( databaseFileName ) )
			{
				// Any number of leading separators becomes exactly four, e.g. \\server\share\a.fdb
				// becomes \\\\server\share\a.fdb.
				return string.Format( @"{0}{1}", new string( Path.DirectorySeparatorChar, 4 ), databaseFileName.TrimStart( Path.DirectorySeparatorChar ) );
			}

			return databaseFileName;
		}

		private static bool IsNetworkPath( string databaseFileName )
		{
			// Also true for a single leading separator such as \data\a.fdb, which is rewritten the
			// same way. Only Windows has such paths; elsewhere every rooted path starts with the
			// separator and is left as it is.
			return Path.DirectorySeparatorChar == '\\' && Path.IsPathRooted( databaseFileName ) && databaseFileName.IndexOf( Path.DirectorySeparatorChar ) == 0;
		}
	}
}
