/*
 * Base class for extending properties that adds a check for whether a value is usable.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence
{
	public abstract class RecoverableExtendingProperty : ExtendingProperty
	{
		protected RecoverableExtendingProperty( IExtendingPropertyUndoRedoManager extdeExtendingPropertyUndoRedoManager, string name, Type propertyType, Type extendedType, bool isReadOnly, Attribute[] attributes )
			: base( extdeExtendingPropertyUndoRedoManager, name, propertyType, extendedType, isReadOnly, attributes )
		{
		}

		protected internal bool IsValid( object o )
		{
			// Usable means non-null and, for IRecoverable values, not marked Deleted; any other
			// non-null object counts as usable.
			return o != null && ( !( o is IRecoverable ) || !( o as IRecoverable ).Deleted );
		}
	}
}
