using System.ComponentModel;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	/// <summary>
	/// Contract the persistence layer relies on to track the identity, version and load state of
	/// domain objects. TransientId identifies the object until it is stored; IsTransient tells
	/// whether it still has to be added. IsDirty stops the same transient object from being added
	/// twice while cascading. InitializationComplete must be true before collections and listeners
	/// are relied on, so one of the two completion methods has to be called once setup ends.
	/// </summary>
	public interface IPersistable 
	{
		#region TransientId
		/// <summary>
		/// Unique identifying for persistence service if object is transient and has yet to be added to store.
		/// </summary>
		[Browsable(false)]
		long TransientId { get; }
		#endregion
		
		#region DirtyFlag
		/// <summary>
		/// This property is currently used to mark all transient object with the same identifier to avoid double adding
		/// when cascading the Update()/SaveOrUpdate() calls through object graph.
		/// Once a store is aware of a object it sets this flag to false and skips any Save or Update calls.
		/// Other use of this flag is to do an optimization in the OR mapper implementation by not performing an
		/// Update call on the NHibernate instance.
		/// </summary>
		[Browsable(false)]
		bool IsDirty { get; set; }
		#endregion
		
		#region ObjectVersionging
		/// <summary>
		/// Value uniquely identifying version of object.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		int ObjectVersion { get; set; }
		#endregion
		
		#region ExtendingProperties
		/// <summary>
		/// Property service instance to provide extending properties (right key from the <see cref="IPersistenceService"/>.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		IExtendingPropertyService ExtendingPropertyService {
			get;
			set;
		}
		#endregion

    #region InitializationCompleted
		/// <summary>
		/// Returns <c>true</c> if the object's initialization is complete and thus it's safe to
		/// assume that all pointers (i.e. collections and collection listeners) have been
		/// initialized properly.
		/// </summary>
		[Browsable(false)]
		bool InitializationComplete { get; }
		#endregion
		
		#region IsTransient
		/// <summary>
		/// Returns true if object has not been assigned to store and has to be added.
		/// </summary>
		[Browsable(false)]
		bool IsTransient { get; }
		#endregion

		#region ObjectMethods
		/// <summary>
		/// This method has to be called after the initialization (can be from LoadOrNewInstance
		/// like during instantiation) has been completed and thus
		/// indicates that all pointers (i.e. collections and collection listeners)
		/// have been initialized properly.
		/// </summary>
		void LoadInitializationCompleted();
		/// <summary>
		/// This method has to be called after the initialization (can be from LoadOrNewInstance
		/// like during instantiation) has been completed and thus
		/// indicates that all pointers (i.e. collections and collection listeners)
		/// have been initialized properly.
		/// </summary>
		void NewInstanceInitializationCompleted();
		#endregion

    /// <summary>
    /// Returns false when the object has no parent. A parent found here can release it through
    /// UnbindChild.
    /// </summary>
    bool TryGetParentObject(out IParent parent);
	}

	/// <summary>
	/// Implemented by objects that own persistable children and can release one of them.
	/// </summary>
	public interface IParent {
    void UnbindChild(IPersistable child);
	}

	public interface IPersistenceHelper {
		void ResetDatabaseSettings();
	}
}
