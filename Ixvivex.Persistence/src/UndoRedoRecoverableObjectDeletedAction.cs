/*
 * An undo entry for marking a recoverable domain object deleted. It reverses the created action:
 * Undo undeletes the object and Redo deletes it again. Matches compares object identity, and
 * Syncable yields the object's domain model store as one ISyncable.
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
	/// 	Represents an <see cref = "IUndoRedoAction" /> for the action of marking a domain object as deleted.
	/// </summary>
	public class UndoRedoRecoverableObjectDeletedAction : IUndoRedoAction
	{
		public UndoRedoRecoverableObjectDeletedAction( IRecoverable domainObject )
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
			m_DomainObject.Undelete();
		}

		public void Redo()
		{
			// Every redo deletes with a fresh value from UniqueNumberGenerator, so this number
			// differs from the one the original deletion used.
			m_DomainObject.Delete( UniqueNumberGenerator.GetUniqueNumber() );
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
			return string.Format( "Deleted DomainObject: {0} [{1}]", m_DomainObject, m_DomainObject.GetInstanceType() );
		}

		#endregion

		#region Fields

		private readonly IRecoverable m_DomainObject;

		#endregion
	}
}
