/*
 * Adds named, typed parameters to ADO.NET commands, choosing the DbType for a CLR type from a
 * fixed static table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Provides support for SQL based database persistence.
	/// </summary>
	public static class SqlPersistenceSupport
	{
		public static void AddParameters<T>( IDbCommand command, string name )
		{
			IDataParameter parameter = command.CreateParameter();
			// The indexer throws KeyNotFoundException for a type missing from the table, such as
			// decimal or int?. Note that float maps to Double, not Single.
			parameter.DbType = DbTypeNames[ typeof ( T ) ];
			parameter.ParameterName = name;
			// Only the type and name are set here; the caller must assign Value before the command
			// runs.
			command.Parameters.Add( parameter );
		}

		#region TypeName NHibernate IType Mappings

		private static IDictionary<Type, DbType> InitMappings()
		{
			var result = new Dictionary<Type, DbType>
						 {
						 	{typeof ( short ), DbType.Int16},
						 	{typeof ( int ), DbType.Int32},
						 	{typeof ( long ), DbType.Int64},
						 	{typeof ( string ), DbType.String},
						 	{typeof ( bool ), DbType.Boolean},
						 	{typeof ( byte[] ), DbType.Binary},
						 	{typeof ( float ), DbType.Double},
						 	{typeof ( double ), DbType.Double},
						 	{typeof ( DateTime ), DbType.DateTime},
						 	{typeof ( Guid ), DbType.Guid}
						 };

			return result;
		}

		/// <summary>
		/// Built once when the type initializes and only read afterward.
		/// </summary>
		private static IDictionary<Type, DbType> DbTypeNames = InitMappings();

		#endregion
	}
}
