/*
 * Gives domain objects their identity, dirty tracking, change notification, nested
 * auto-conversations and per-column error info. Equality, hashing and ordering use a per-instance
 * transient id, not the persistent Id. A property change flows from RaisePropertyChanging, which
 * records the change, to RaisePropertyChanged, which marks the object dirty, raises
 * PropertyChanged and hands the recorded change to the message bus. Once the object is marked
 * dirty, it is queued with the store's persister. Auto-conversation and message-bus work only
 * takes effect after LoadInitializationCompleted or NewInstanceInitializationCompleted has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
using PropertyChangingEventHandler = System.ComponentModel.PropertyChangingEventHandler;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence;

namespace Ixvivex.DomainModel.Default
{
  /// <summary>
  /// Basic implementation of <see cref="IDomainBase"/> which provides the identity, storage and persistence,
  /// basic constraints checks and messaging infrastructure.
  /// </summary>
  [Serializable]
  [ExperimentalAttribute("Plans exist to make this class obsolete. If you can please use Persistable instead.")]
  [TypeDescriptionProvider(typeof (IndexedDomainTypeDescriptionProvider))]
  [DataContract]
  public class DomainBase : IDomainBase, IMutableIdentifiable, IPropertyExtendable, IMessageBusAware
  {
    private IDictionary<string, object> m_ExtendingPropertyValues;
    private int m_Id;
    [NonSerialized]
    private IDomainModelStore m_DomainModelStore;

    /// <summary>
    /// The last change recorded by RaisePropertyChanging; NotifyMessageBus publishes these values
    /// rather than the ones passed to RaisePropertyChanged, then clears them.
    /// </summary>
    string m_LastPropertyChangedName;
    object m_LastPropertyChangedNewValue;
    object m_LastPropertyChangedOldValue;

    [NonSerialized]
    private IConversation m_AutoConversation;
    [NonSerialized]
    private bool m_HasCreatedAutoConversation;
    /// <summary>
    /// Nesting depth of BeginAutoConversation calls; only the call that brings it back to zero
    /// commits or rolls back.
    /// </summary>
    [NonSerialized]
    private int m_Calls;
    [NonSerialized]
    private string m_ConversationDescription;

    [NonSerialized]
    private IMessageBus m_MessageBus;
    /// <summary>
    /// One entry per BeginAutoConversation, popped by the matching EndAutoConversation, so an
    /// instance that was transient at Begin skips closing even if it became persistent in between.
    /// </summary>
    [NonSerialized]
    private Stack<bool> m_WasTransientAtBeginAutoConversation=new Stack<bool>();

    /// <summary>
    /// Zero means the instance has never been persisted (see IsTransient).
    /// </summary>
    private int m_ObjectVersion;
    private bool m_IsDirty;
    [NonSerialized]
    private IExtendingPropertyService m_ExtendingPropertyService;

    private bool m_InitializationComplete;
    private Dictionary<string, string> m_Errors;
    private string m_InstanceError;
    /// <summary>
    /// Drawn from TransientIdGenerator per instance and the sole basis of Equals, GetHashCode and
    /// CompareTo, so two instances with the same Id are still unequal.
    /// </summary>
    private long m_TransientId;
    private bool m_RaiseEvents;

    public DomainBase()
    {
      m_RaiseEvents = true;
      m_TransientId = TransientIdGenerator.Next();
    }

    [OnDeserializing]
    public void OnDeserializing(StreamingContext context)
    {
      // Deserialization skips the constructor, so these defaults are set here; the stack is
      // non-serialized and must be recreated or BeginAutoConversation would fail on a null stack.
      // Any field the serializer restores afterwards overrides these values.
      m_RaiseEvents = true;
      m_TransientId = TransientIdGenerator.Next();
      m_WasTransientAtBeginAutoConversation = new Stack<bool>();
    }

    /// <summary>
    /// Gets the extended properties dictionary.
    /// </summary>
    [Browsable(true)]
    public IDictionary<string, object> ExtendingPropertyValues
    {
      // Created lazily on first access, so it is never null to callers.
      get { return m_ExtendingPropertyValues ?? (m_ExtendingPropertyValues = new Dictionary<string, object>()); }
    }

    void IPropertyExtendable.ExtendingPropertyChanging(string propertyName, object oldValue, object newValue)
    {
      // Extending-property changes take the same path as ordinary ones: saved change facts,
      // events, dirty flag and message bus.
      RaisePropertyChanging(propertyName, oldValue, newValue);
    }

    void IPropertyExtendable.ExtendingPropertyChanged(string propertyName, object oldValue, object newValue)
    {
      RaisePropertyChanged(propertyName, oldValue, newValue);
    }

    /// <summary>
    /// Gets a string to describe the instance using its Id as info hint
    /// </summary>
    public virtual string Info
    {
      get { return String.Format("{0}{1}", Resources.IdSignHint, Id); }
    }

    /// <summary>
    /// Gets a string to describe the instance using its Id and its type name as info hint
    /// </summary>
    public virtual string TypedInfo
    {
      get { return String.Format("{0} {1}{2}", GetType().Name, Resources.IdSignHint, Id); }
    }

    public bool RaiseEvents
    {
      get { return m_RaiseEvents; }
      set { m_RaiseEvents = value; }
    }

    /// <summary>
    /// Provides friendly description for instance. Can be intercepted, to extend the behaviour.
    /// </summary>
    /// <remarks>
    /// Base class delivers the type and the Id of the instance - this should suffice for most cases.
    /// </remarks>
    public string FriendlyToString()
    {
      return String.Format("{0} {1}", GetType(), Id);
    }

    /// <summary>
    /// Provides a convenient type with Id description of the domain instance to assist debugging.
    /// </summary>
    /// <returns>A description of the instance</returns>
    /// <seealso cref="FriendlyToString"/>
    public override string ToString()
    {
      // Uses the short type name and a "P" prefix, while FriendlyToString uses the full type name.
      return String.Format("{0} P{1}", GetType().Name, Id);
    }

    public virtual bool HasChild()
    {
      return false;
    }

    /// <summary>
    /// A single static empty collection shared by every instance.
    /// </summary>
    private static readonly IBindingList NullChildren = new NullDomainCollection<IDomainBase>();

    /// <summary>
    /// Child object collection - empty. See <see cref="NullDomainCollection{T}"/> for type.
    /// </summary>
    public virtual IBindingList Children
    {
      get { return NullChildren; }
    }

    public virtual bool IsReferenced()
    {
      // A transient instance cannot be referenced in the store, so no conversation is opened.
      if (IsTransient)
        return false;

      bool hasReuse;
      IConversation conversation;

      // Commit and rollback below happen only when this call reports true, leaving a reused
      // conversation to its owner.
      hasReuse = DomainModelStore.BeginOrReuseConversation(ToString(), out conversation);
      try
      {
        INHibernateConversation hibernateConversation = ((INHibernateConversation)conversation);
        // Referenced means the conversation says the instance cannot be deleted.
        bool result = !hibernateConversation.CanDelete(this);
        if (hasReuse)
          hibernateConversation.Commit();
        return result;
      }
      catch (Exception)
      {
        if (hasReuse)
          conversation.Rollback();
        throw;
      }
    }

    /// <summary>
    /// Gets the persistence identifier.
    /// </summary>
    [Browsable(true)]
    public int Id
    {
      get { return m_Id; }
    }

    public void SetId(int id)
    {
      m_Id = id;
    }

    object IIdentifiable.Id
    {
      get { return Id; }
    }

    void IMutableIdentifiable.SetId(object id)
    {
      // Unboxing requires a boxed int; any other type throws InvalidCastException.
      m_Id = ((int) id);
    }

    /// <summary>
    /// Gets the domain model store in which this instance has been retrieved/persisted.
    /// </summary>
    /// <remarks>
    /// This setter would allow to re-assign the instance to a different <see cref="IDomainModelStore"/>. Currently no scenario is known which requires this.
    /// </remarks>
    [Browsable(true)]
    [TypeConverter(typeof(StringConverter))]
    [ReadOnly(true)]
    public IDomainModelStore DomainModelStore
    {
      get { return m_DomainModelStore; }
      set { m_DomainModelStore = value; }
    }

    #region INotifyPropertyChanged Mitglieder

    /// <summary>
    /// Occurs after a property has been changed.
    /// </summary>
    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected void SaveChangedPropertyFacts(string propertyName, object oldValue, object newValue)
    {
      m_LastPropertyChangedName = propertyName;
      m_LastPropertyChangedOldValue = oldValue;
      m_LastPropertyChangedNewValue = newValue;
    }

    protected void NotifyMessageBus(string propertyName)
    {
      if (MessageBus == null)
        return;
      // Changes made before initialization completes are not published, but the saved facts are
      // still cleared so they do not leak into a later message.
      if (InitializationComplete)
        MessageBus.RaiseItemUpdated(this, m_LastPropertyChangedName, m_LastPropertyChangedOldValue,
                                    m_LastPropertyChangedNewValue);

      m_LastPropertyChangedName = null;
      m_LastPropertyChangedNewValue = null;
      m_LastPropertyChangedOldValue = null;
    }

    protected virtual void RaisePropertyChanged(string propertyName, object oldValue, object newValue)
    {
      // Set before the RaiseEvents check, so changes made with events suppressed still mark the
      // object dirty and queue it.
      IsDirty = true;

      if (!RaiseEvents)
        return;

      PropertyChangedEventHandler handler;
      handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }

      NotifyMessageBus(propertyName);
    }

    #endregion

    #region INotifyPropertyChanging Mitglieder

    /// <summary>
    /// Occurs before a property is changed.
    /// </summary>
    public virtual event PropertyChangingEventHandler PropertyChanging;

    protected virtual void RaisePropertyChanging(string propertyName, object oldValue, object newValue)
    {
      // With events suppressed nothing is recorded, so NotifyMessageBus would publish stale or
      // null facts.
      if (!RaiseEvents)
        return;
      SaveChangedPropertyFacts(propertyName, oldValue, newValue);

      PropertyChangingEventHandler handler;
      handler = PropertyChanging;
      if (handler != null)
      {
        handler(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    #endregion

    #region IEditableObject Mitglieder

    /// <summary>
    /// The IEditableObject members are no-ops; edits are not buffered.
    /// </summary>
    public void EndEdit()
    {
    }

    public void CancelEdit()
    {
    }

    public void BeginEdit()
    {
    }

    #endregion

    private String ConversationDescription
    {
      get
      {
        if (String.IsNullOrEmpty(m_ConversationDescription))
        {
          // Built once and cached, since the instance type does not change.
          m_ConversationDescription = String.Format("AutoConversation for {0}", this.GetInstanceType());
        }
        return m_ConversationDescription;
      }
    }

    protected internal virtual void BeginAutoConversation()
    {
      // The counter and stack are updated before the early return, so every Begin must be paired
      // with an End even when no conversation is opened.
      m_Calls++;
      var transient = IsTransient;
      m_WasTransientAtBeginAutoConversation.Push(transient);

      if (DomainModelStore == null
        || transient
        || !InitializationComplete)
        return;

      // The flag is set only when this call began the conversation; a reused one stays with its
      // owner and EndAutoConversation leaves it untouched.
      bool beganConversation=DomainModelStore.BeginOrReuseConversation(ConversationDescription,false,out m_AutoConversation);
      if(beganConversation)
        m_HasCreatedAutoConversation = true;
    }

    protected internal void EndAutoConversation(bool success)
    {
      // Example: two nested Begins leave the count at 2; the inner End drops it to 1 and returns
      // at the count check, and the outer End drops it to 0 and commits.
      m_Calls--;

      if(DomainModelStore==null)
        return;

      // Pops this call's own entry from the stack kept by BeginAutoConversation.
      if(m_WasTransientAtBeginAutoConversation.Pop())
        return;

      if(!InitializationComplete)
        return;
 
      if(!m_HasCreatedAutoConversation)
        return;

      if (IsTransient)
        return;

      if(m_AutoConversation==null)
        throw new InvalidOperationException("Detected a corrupt conversation state in AutoConversation implementation - lost handle to conversation.");

      // A negative count means more End calls than Begin calls.
      if(m_Calls<0)
        throw new InvalidOperationException("Detected a corrupt conversation state in AutoConversation implementation - trying to close more conversations than opened before.");

      if(m_Calls>0)
        return;

      // The outermost End decides the outcome for every nested call, and the state is reset so the
      // next Begin can open a fresh conversation.
      if(success)
        m_AutoConversation.Commit();
      else
        m_AutoConversation.Rollback();
      m_HasCreatedAutoConversation = false;
      m_AutoConversation = null;
    }

    protected virtual void EndAutoConversation()
    {
      // Callers not passing an outcome commit.
      EndAutoConversation(true);
    }

    public IMessageBus MessageBus
    {
      get { return m_MessageBus; }
      set { m_MessageBus=value; }
    }

    public virtual bool TryGetParent(out IDomainBase parent)
    {
      parent = null;
      return false;
    }

    public virtual bool TryGetParentCollection(out IBindingList parentCollection)
    {
      parentCollection = null;
      return false;
    }

    public int ObjectVersion
    {
      get { return m_ObjectVersion; }
      set { m_ObjectVersion = value; }
    }

    [Browsable(false)]
    public virtual bool IsDirty
    {
      get { return m_IsDirty; }
      set
      {
        // Only the clean-to-dirty transition queues the instance, so repeated sets do not enqueue
        // twice; setting false does not dequeue.
        if(!m_IsDirty && value)
        {
          IPersister persister=GetPersister();
          if(persister!=null)
            persister.Enqueue(this);
        }
        m_IsDirty = value;
      }
    }

    public virtual bool IsTransient
    {
      // Derived from ObjectVersion, so it changes whenever the version is assigned.
      get { return ObjectVersion == 0; }
    }

    /// <summary>
    /// Manages extension of instances with "dynamic" properties
    /// </summary>
    public IExtendingPropertyService ExtendingPropertyService
    {
      get { return m_ExtendingPropertyService; }
      set { m_ExtendingPropertyService = value; }
    }

    public bool InitializationComplete
    {
      get { return m_InitializationComplete; }
    }

    public virtual void LoadInitializationCompleted()
    {
      // Property setters run during loading mark the object dirty; this clears the flag and
      // removes it from the persister queue before enabling bus messages and auto-conversations.
      IsDirty = false;
      IPersister persister = GetPersister();
      if(persister!=null)
        persister.Dequeue(this);
      m_InitializationComplete = true;
    }

    public virtual void NewInstanceInitializationCompleted()
    {
      IPersister persister=GetPersister();
      // New instances are registered as new with the persister and keep their dirty state.
      if(persister!=null)
        persister.MarkAsNew(this);
      m_InitializationComplete = true;
    }

    public bool TryGetParentObject(out IParent parent)
    {
      IBindingList collection;
      if(TryGetParentCollection(out collection))
      {
        // The parent collection must also implement IParent, or the cast throws.
        parent = (IParent)collection;
        return true;
      }
      parent = null;
      return false;
    }

    private Dictionary<string, string> Errors
    {
      // Created lazily; ResetErrors drops it by setting the field to null.
      get { return m_Errors ?? (m_Errors = new Dictionary<string, string>()); }
    }

    public void SetError(string errorMessage)
    {
      m_InstanceError = errorMessage;
    }

    public void SetError(string columnName, string errorMessage)
    {
      // Removing first lets a column's message be replaced without a duplicate-key exception from
      // Add.
      RemoveError(columnName);
      Errors.Add(columnName, errorMessage);
    }

    public void RemoveError()
    {
      m_InstanceError = null;
    }
    public void ResetErrors()
    {
      m_InstanceError = null;
      m_Errors = null;
    }

    public void RemoveError(string columnName)
    {
      if (Errors.ContainsKey(columnName))
        Errors.Remove(columnName);
    }

    #region IDataErrorInfo Members

    public string Error
    {
      get
      {
        // Example: instance error "Bad" plus a "Name" error "Required" gives "Bad", then "Name:
        // Required", each on its own line; with no errors at all the result is null.
        if (Errors.Count == 0 && String.IsNullOrEmpty(m_InstanceError))
          return null;
        else
        {
          StringBuilder result = new StringBuilder();
          
          if(!String.IsNullOrEmpty(m_InstanceError))
            result.AppendLine(m_InstanceError);
          
          if (Errors.Count > 0)
          {
            foreach (KeyValuePair<string, string> pair in Errors)
            {
              result.AppendFormat("{0}: {1}", pair.Key, pair.Value);
              result.AppendLine();
            }
          }
          return result.ToString();
        }
      }
    }

    string System.ComponentModel.IDataErrorInfo.this[string columnName]
    {
      get
      {
        string error;
        if (Errors.TryGetValue(columnName, out error))
          return error;
        else
          return String.Empty;
      }
    }

    #endregion

    protected virtual IPersister GetPersister()
    {
      // Stores that do not implement IPersisterAware have no persister, and dirty tracking then
      // queues nothing.
      var persisterAware = m_DomainModelStore as IPersisterAware;
      if(persisterAware==null)
        return null;
      return persisterAware.Persister;
    }

    public long TransientId
    {
      get { return m_TransientId; }
    }

    public virtual int CompareTo(object obj)
    {
      // Null sorts before any instance; a non-IDomainBase argument throws.
      if (obj == null)
        return 1;
      IDomainBase domainBase = obj as IDomainBase;
      if (domainBase == null)
        throw new ArgumentException("The provided object is not of type IDomainBase", "obj");
      return CompareTo(domainBase);
    }
    
    public virtual int CompareTo(IDomainBase domainBase)
    {
      // Orders instances by transient id.
      return TransientId.CompareTo(domainBase.TransientId);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      DomainBase domainBase = obj as DomainBase;
      //Cannot use ReferenceEquals, because this could be overwritten in subclasses
      if (Object.Equals(domainBase, null))
        return false;
      return Equals(domainBase);
    }

    public virtual bool Equals(DomainBase domainBase)
    {
      if (ReferenceEquals(domainBase, null))
        return false;
      return m_TransientId.Equals(domainBase.m_TransientId);
    }

    public override int GetHashCode()
    {
      return m_TransientId.GetHashCode();
    }

    public static bool operator ==(DomainBase a, IDomainBase b)
    {
      if (ReferenceEquals(a, b))
        return true;
      if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        return false;
      // Delegates to the virtual Equals, so b must be a DomainBase with the same transient id.
      return a.Equals((object)b);
    }

    public static bool operator !=(DomainBase a, IDomainBase b)
    {
      // Object.Equals performs the null checks and then calls the virtual Equals, so the result is
      // always the opposite of ==.
      return !Object.Equals(a, b);
    }
  }
}
