using System;
using System.Runtime.Serialization;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents the exception when an requested instances could no be found.
	/// </summary>
	[Serializable ]
	public sealed class PersistentInstanceNotFoundException : Exception
	{
		public PersistentInstanceNotFoundException()
		{
		}

		public PersistentInstanceNotFoundException( string message )
			: base( message )
		{
		}

		public PersistentInstanceNotFoundException( string message, Exception innerException )
			: base( message, innerException )
		{
		}

		/// <summary>
		/// Lets the [Serializable] exception be rebuilt on deserialization; it adds no fields, so
		/// GetObjectData needs no override.
		/// </summary>
		private PersistentInstanceNotFoundException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
