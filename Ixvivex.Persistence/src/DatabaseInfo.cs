/*
 * Pairs a component name with a required schema version and prints them as "component version",
 * separated by one space.
 */
using System;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a DatabaseInfo implementation.
	/// </summary>
	public class DatabaseInfo : IDatabaseInfo
	{
		#region Constructors

		public DatabaseInfo(string component, IDatabaseSchemaVersion schemaVersion )
		{
			// Only the version is checked; a null component is accepted and prints as empty in
			// ToString.
			if ( schemaVersion == null )
			{
				throw new ArgumentNullException( "schemaVersion" );
			}

			Component = component;
			SchemaVersion = schemaVersion;
		}

		#endregion

		#region Implementation of IDatabaseInfo

		public string Component { get; }

		public IDatabaseSchemaVersion SchemaVersion { get; }

		#endregion

		public override string ToString()
		{
			return string.Format( "{0} {1}", Component, SchemaVersion );
		}
	}
}
