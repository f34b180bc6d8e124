/*
 * Exception for failures in schema operations, with the usual three constructors plus the one that
 * binary deserialization needs.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents an exception thrown from database schema operations.
	/// </summary>
	[Serializable]
	public sealed class DatabaseSchemaException : Exception, ISerializable
	{
		#region Constructors

		public DatabaseSchemaException()
		{
		}

		public DatabaseSchemaException( string message )
			: base( message )
		{
		}

		public DatabaseSchemaException( string message, Exception innerException )
			: base( message, innerException )
		{
		}

		/// <summary>
		/// Private because the class is sealed; the runtime finds it by reflection when
		/// deserializing, and it restores only the state the base class stored.
		/// </summary>
		private DatabaseSchemaException( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		#endregion

		#region Overrides of Exception

		/// <summary>
		/// Only forwards to the base; the attribute demands the serialization formatter permission
		/// from callers.
		/// </summary>
		[ SecurityPermission( SecurityAction.Demand, SerializationFormatter = true ) ]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
		}

		#endregion
	}
}
