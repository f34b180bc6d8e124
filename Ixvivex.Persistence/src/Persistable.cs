using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Convenience base class for managed object.
	/// </summary>
	[Experimental]
	public abstract class Persistable : IPersistable, IDomainModelStoreAware, IMessageBusAware, IMutableIdentifiable
	{
		/// <summary>
		/// 	Initializes a new instance of the Persistable class.
		/// </summary>
		protected Persistable()
		{
			// Taken from the process-wide counter, so ids are unique within one run but not stable
			// across runs.
			m_TransientId = TransientIdGenerator.Next();
		}

		/// <summary>
		/// 	The dirty flag is now managed by data synchronization code, that is the set by NHibernate. It is not necessary anymore to manually
		/// 	set the dirty flag once a property has been changed. Property changed event invocations are synchronized, as well. Invoke
		/// 	this method to manually mark the instance as dirty.
		/// </summary>
		protected virtual void SetDirty()
		{
			IsDirty = true;
		}


		private void SetClean()
		{
			IsDirty = false;
		}

		#region Events

		public event PropertyChangingEventHandler PropertyChanging;

		protected virtual void RaisePropertyChanging( string propertyName )
		{
			// Copied to a local so an unsubscribe between the null check and the call cannot cause
			// a NullReferenceException.
			PropertyChangingEventHandler handler = PropertyChanging;
			if ( handler != null )
			{
				handler( this, new PropertyChangingEventArgs( propertyName ) );
			}
		}

        [Obsolete( "Use RaisePropertyChanging instead" )]
        protected virtual void NotifyPropertyChanging( string propertyName )
        {
            RaisePropertyChanging( propertyName );
        }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <overloads>Raises the PropertyChanged event.</overloads>
		/// <summary>
		/// 	Raises the PropertyChanged event.
		/// </summary>
		/// <param name = "propertyName">The name of the changed property.</param>
		/// <param name = "oldValue">The old value.</param>
		/// <param name = "newValue">The new value.</param>
		protected virtual void RaisePropertyChanged( string propertyName, object oldValue, object newValue )
		{
			// Marked dirty before notifying, so handlers already see IsDirty as true.
			SetDirty();

			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( propertyName ) );
			}

			// Until initialization completes, changes stay dirty and no bus message is sent.
			if ( InitializationComplete )
			{
				if ( MessageBus == null )
				{
					// Thrown after the local handlers have already run, leaving IsDirty true.
					throw new InvalidOperationException( Persistence.Resources.Messages.RaisePropertyChangedNoMessageGenerator );
				}

				MessageBus.RaiseItemUpdated( this, propertyName, oldValue, newValue );
				// After initialization the bus message carries the change, so the flag is cleared
				// again right away.
				SetClean();
			}
		}

		[Obsolete( "Use RaisePropertyChanged instead" )]
		protected virtual void NotifyPropertyChanged( string propertyName )
		{
			// The obsolete overloads send empty strings as old and new values.
			RaisePropertyChanged( propertyName, string.Empty, string.Empty );
		}

		[Obsolete( "Use other RaisePropertyChanged overload instead" )]
		protected virtual void RaisePropertyChanged( string propertyName )
		{
			RaisePropertyChanged( propertyName, string.Empty, string.Empty );
		}

		#endregion

		public long TransientId
		{
			get { return m_TransientId; }
		}

		[Browsable(false)]
		[ReadOnly( true )]
		public virtual bool IsDirty { get; set; }

		[Browsable( false )]
		[ReadOnly( true )]
		public virtual int ObjectVersion { get; set; }

		/// <summary>
		/// 	Allows access to the extending properties of this object.
		/// </summary>
		[Browsable( false )]
		[ReadOnly( true )]
		public virtual IExtendingPropertyService ExtendingPropertyService { get; set; }

		[Browsable( false )]
		public virtual bool InitializationComplete { get; private set; }

		[Browsable( false )]
		public virtual bool IsTransient => ObjectVersion == 0;

		/// <summary>
		/// Called by a DomainModelStore just after all properties had been loaded from a persistent data source.
		/// </summary>
		/// <remarks>
		/// Its IsDirty set to false and marked as initialized.
		/// </remarks>
		public virtual void LoadInitializationCompleted()
		{
			// Loaded objects start clean; a newly created one keeps whatever dirty state its
			// initializers left.
			IsDirty = false;
			InitializationComplete = true;
		}

		/// <summary>
		///  Called by <em>user (creator) code</em> just after the last <em>initializing</em> code had been executed.
		/// </summary>
		/// <remarks>
		/// Its IsDirty is not changed and marked as initialized.
		/// </remarks>
		public void NewInstanceInitializationCompleted()
		{
			InitializationComplete = true;
		}

		public virtual bool TryGetParentObject( out IParent parent )
		{
			parent = null;
			// By default there is no parent.
			return false;
		}

		#region Implementation of IDomainModelStoreAware

		/// <summary>
		/// 	A <see cref = "IPersistable" /> instance has a <see cref = "Id" />. Prior to use an updated id
		/// 	must be written back to the instance.
		/// </summary>
		[Browsable( false )]
		[ReadOnly( true )]
		public virtual object Id { get; set; }

		[Browsable( false )]
		public virtual IDomainModelStore DomainModelStore { get; set; }

		#endregion

		#region Implementation of IMessageBusAware

		[Browsable( false )]
		[ReadOnly( true )]
		public virtual IMessageBus MessageBus { get; set; }

		#endregion

		#region IMutableIdentifiable Members

		public void SetId( object id )
		{
			Id = id;
		}

		#endregion


		#region Fields

		private readonly long m_TransientId;

		#endregion
	}
}
