/*
 * Exception type, not marked serializable, whose three constructors forward an optional message
 * and inner exception unchanged to Exception.
 */
using System;

namespace Vellalia.Common.Exceptions
{
	/// <summary>
	/// Summary description for OperationFailedException.
	/// </summary>
	public class OperationFailedException : Exception
	{
		public OperationFailedException ( )
			: base ( )
		{
		}

		public OperationFailedException ( string message )
			: base ( message )
		{
		}

		public OperationFailedException ( string message , Exception inner )
			: base ( message , inner )
		{
		}
	}
}
