/*
 * An undo entry for creating a recoverable domain object. Undo marks the object deleted and Redo
 * undeletes it, so the two steps reverse each other. Matches finds entries by object identity, and
 * Syncable yields the object's domain model store as its single ISyncable.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents an <see cref = "IUndoRedoAction" /> for the action of creating a new domain object.
	/// </summary>
	public class UndoRedoRecoverableObjectCreatedAction : IUndoRedoAction
	{
		public UndoRedoRecoverableObjectCreatedAction( IRecoverable domainObject )
		{
			if ( domainObject == null )
			{
				throw new ArgumentNullException( "domainObject" );
			}

			m_DomainObject = domainObject;
		}

		#region Implementation of IUndoRedoAction

		public void Undo()
		{
			// Every undo passes a fresh value from UniqueNumberGenerator to Delete, so repeated
			// undo and redo cycles do not reuse a number.
			m_DomainObject.Delete( UniqueNumberGenerator.GetUniqueNumber() );
		}

		public void Redo()
		{
			m_DomainObject.Undelete();
		}

		public bool Matches( object filterObject )
		{
			// Reference comparison: only the same instance matches, not an equal copy.
			return m_DomainObject == filterObject;
		}

		public IEnumerable<ISyncable> Syncable
		{
			get
			{
				// This is an iterator body, so the check and exception run only when the sequence
				// is enumerated, not when the property is read. The cast below throws
				// InvalidCastException if the store is not ISyncable.
				var domainModelStoreAware = m_DomainObject as IDomainModelStoreAware;
				if ( domainModelStoreAware == null )
				{
					throw new InvalidOperationException( "Cant get ISyncable from DomainObject." );
				}

				yield return (ISyncable)domainModelStoreAware.DomainModelStore;
			}
		}

		#endregion

		#region Overrides of Object

		public override string ToString()
		{
			// Shows the object's own ToString followed by its instance type in brackets.
			return string.Format( "Created DomainObject: {0} [{1}]", m_DomainObject, m_DomainObject.GetInstanceType() );
		}

		#endregion

		#region Fields

		private readonly IRecoverable m_DomainObject;

		#endregion
	}
}
