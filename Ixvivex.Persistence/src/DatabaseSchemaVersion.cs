/*
 * Holds a three-part schema version and prints it as major.minor.release, for example "2.1.0".
 */
using System;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents DatabaseSchemaVersion implementation.
	/// </summary>
	public class DatabaseSchemaVersion : IDatabaseSchemaVersion
	{
		public DatabaseSchemaVersion(Version version)
		{
			Major = version.Major;
			Minor = version.Minor;
			// Release takes Version.Build, the third part; a Version made from two parts has Build
			// -1, so "2.1" becomes 2.1.-1.
			Release = version.Build;
		}

		public DatabaseSchemaVersion(int major, int minor, int release)
		{
			Major = major;
			Minor = minor;
			Release = release;
		}

		public int Major { get; }
		public int Minor { get; }
		public int Release { get; }

		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}", Major, Minor, Release);
		}
	}
}
