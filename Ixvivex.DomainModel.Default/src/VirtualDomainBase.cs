/*
 * Base IDomainBase implementation that keeps a domain object's identity, dirty and transient
 * state, validation errors and change notifications, and scopes store conversations around its own
 * work. A change runs in two steps: RaisePropertyChanging stores the old and new value, then
 * RaisePropertyChanged marks the object dirty, raises PropertyChanged and sends the stored facts
 * to the message bus. Becoming dirty enqueues the object with the persister reached through
 * DomainModelStore. LoadInitializationCompleted dequeues it, and
 * NewInstanceInitializationCompleted marks it new. Begin/EndAutoConversation calls are paired, and
 * only the outermost End closes a conversation that Begin created. Transient objects compare by
 * reference, persistent ones by Id and type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Ixvivex.Core.Utilities;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
using PropertyChangingEventHandler = System.ComponentModel.PropertyChangingEventHandler;
using Ixvivex.DomainModel.MessageBus;
using System.Runtime.CompilerServices;
using Ixvivex.Core.Runtime;
using Ixvivex.Persistence;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// VirtualDomainBase implements support for persistence and auto conversations.
    /// </summary>
    [TypeDescriptionProvider(typeof(IndexedDomainTypeDescriptionProvider))]
    [Experimental("Plans exist to make this class obsolete. If you can please use Persistable instead.")]
    [Serializable]
    public class VirtualDomainBase
        : IDomainBase, IDomainModelStoreAware, IMessageBusAware, IMutableIdentifiable, IPropertyExtendable
    {
        /// <summary>
        /// One shared, read-only empty collection that Children returns for every instance.
        /// </summary>
        private static readonly IBindingList NullChildren = new NullDomainCollection<IDomainBase>();

        /// <summary>
        /// The transient id is unique per instance and gives the hash code of an object that is
        /// still transient when it is first hashed.
        /// </summary>
        public VirtualDomainBase()
        {
            // Events start on. RaiseEvents can switch off both change events and the bus
            // notification.
            m_RaiseEvents = true;
            // The transient id is taken once per instance. Its hash is kept for GetHashCode while
            // the object is transient.
            m_TransientId = TransientIdGenerator.Next();
            m_TransientHashCode = m_TransientId.GetHashCode();
        }

        #region IPropertyExtendable

        private IDictionary<string, object> m_ExtendingPropertyValues;

        [Browsable(true)]
        public virtual IDictionary<string, object> ExtendingPropertyValues
        {
            get
            {
                // The dictionary is created on first read, so callers always get a non-null map.
                return m_ExtendingPropertyValues ?? (m_ExtendingPropertyValues = new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Extending properties reuse the normal change path, so they also mark the object dirty
        /// and reach the message bus.
        /// </summary>
        void IPropertyExtendable.ExtendingPropertyChanging(string propertyName, object oldValue, object newValue)
        {
            RaisePropertyChanging(propertyName, oldValue, newValue);
        }

        void IPropertyExtendable.ExtendingPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            RaisePropertyChanged(propertyName, oldValue, newValue);
        }

        #endregion

        #region IDomainBase

        public virtual string Info
        {
            get
            {
                // Example: with Id 42 this is the IdSignHint resource followed by 42.
                return string.Format("{0}{1}", Resources.IdSignHint, Id);
            }
        }

        public virtual string TypedInfo
        {
            get
            {
                return string.Format("{0} {1}{2}", this.GetInstanceType().Name, Resources.IdSignHint, Id);
            }
        }

        private bool m_RaiseEvents;

        public virtual bool RaiseEvents
        {
            get { return m_RaiseEvents; }
            set { m_RaiseEvents = value; }
        }

        public virtual string FriendlyToString()
        {
            return string.Format("{0} {1}", this.GetInstanceType(), Id);
        }

        public override string ToString()
        {
            // Example: an instance of a type named Order with Id 42 gives Order P42. IsReferenced
            // uses this text as its conversation description.
            return string.Format("{0} P{1}", this.GetInstanceType().Name, Id);
        }

        public virtual bool HasChild()
        {
            return false;
        }

        public virtual IBindingList Children
        {
            get
            {
                // Objects without children return the shared empty NullChildren list.
                return NullChildren;
            }
        }

        public virtual bool IsReferenced()
        {
            // Transient objects report false without opening a conversation.
            if (IsTransient)
            {
                return false;
            }

            IConversation conversation;
            // Reuses the current conversation when there is one. Only a conversation created here
            // is committed or rolled back here.
            bool createdConversation = DomainModelStore.BeginOrReuseConversation(ToString(), out conversation);
            try
            {
                // The conversation must be an INHibernateConversation. The object counts as
                // referenced when the conversation says it cannot be deleted.
                var nHibernateConversation = (INHibernateConversation)conversation;
                var result = !nHibernateConversation.CanDelete(this);

                if (createdConversation)
                {
                    conversation.Commit();
                }
                return result;
            }
            catch (Exception)
            {
                // On any failure, a conversation opened here is rolled back before the exception
                // is rethrown unchanged.
                if (createdConversation)
                {
                    conversation.Rollback();
                }
                throw;
            }
        }

        private int m_Id;

        [Browsable(true)]
        public virtual int Id
        {
            get { return m_Id; }
        }

        public virtual void SetId(int id)
        {
            m_Id = id;
        }

        object IIdentifiable.Id
        {
            get { return Id; }
        }

        void IMutableIdentifiable.SetId(object id)
        {
            // The id must be a boxed int. Any other boxed type throws InvalidCastException.
            m_Id = (int)id;
        }

        /// <summary>
        /// Not serialized. After deserialization it is null until assigned, so no persister is
        /// found and auto conversations are skipped.
        /// </summary>
        [NonSerialized]
        IDomainModelStore m_DomainModelStore;

        [Browsable(true)]
        [ReadOnly(true)]
        [TypeConverter(typeof(StringConverter))]
        public virtual IDomainModelStore DomainModelStore
        {
            get { return m_DomainModelStore; }
            set { m_DomainModelStore = value; }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds one entry per BeginAutoConversation call, recording whether the object was
        /// transient at that moment, so the matching End skips the same calls. It is not serialized
        /// and is recreated when needed.
        /// </summary>
        [NonSerialized]
        private Stack<bool> m_WasTransientAtBeginAutoConversation = new Stack<bool>();

        /// <summary>
        /// Facts stored by RaisePropertyChanging and consumed by NotifyMessageBus, which clears
        /// them after use.
        /// </summary>
        private string m_LastPropertyChangedName;
        private object m_LastPropertyChangedNewValue;
        private object m_LastPropertyChangedOldValue;

        protected virtual void SaveChangedPropertyFacts(string propertyName, object oldValue, object newValue)
        {
            m_LastPropertyChangedName = propertyName;
            m_LastPropertyChangedOldValue = oldValue;
            m_LastPropertyChangedNewValue = newValue;
        }

        protected virtual void NotifyMessageBus(string propertyName)
        {
            // Without a bus nothing is sent, and the stored facts stay until the next change
            // overwrites them.
            if (MessageBus == null)
            {
                return;
            }

            // Changes made before InitializationComplete are not published, but the stored facts
            // are still cleared below.
            if (InitializationComplete)
            {
                // The bus receives the name and values saved by the preceding
                // RaisePropertyChanging, not the propertyName argument.
                MessageBus.RaiseItemUpdated(this, m_LastPropertyChangedName, m_LastPropertyChangedOldValue, m_LastPropertyChangedNewValue);
            }

            m_LastPropertyChangedName = null;
            m_LastPropertyChangedNewValue = null;
            m_LastPropertyChangedOldValue = null;
        }

        protected virtual void RaisePropertyChanged(string propertyName, object oldValue, object newValue)
        {
            // Dirty marking happens before the RaiseEvents check, so a change made with events off
            // still enqueues the object with the persister.
            IsDirty = true;

            if (!m_RaiseEvents)
            {
                return;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

            // The bus is notified after the PropertyChanged handlers have run.
            NotifyMessageBus(propertyName);
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void RaisePropertyChanging(string propertyName, object oldValue, object newValue)
        {
            // With events off, nothing is stored or raised.
            if (!m_RaiseEvents)
            {
                return;
            }

            // The facts are saved before the handlers run, so that RaisePropertyChanged can later
            // forward the old and new value to the message bus.
            SaveChangedPropertyFacts(propertyName, oldValue, newValue);
            var handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public virtual void EndEdit()
        {
            // nothing yet
        }

        public virtual void CancelEdit()
        {
            // nothing yet
        }

        public virtual void BeginEdit()
        {
            // nothing yet
        }
        #endregion

        #region AutoConversations

        /// <summary>
        /// Conversation state is not serialized, so a deserialized object starts with no open auto
        /// conversation and a call count of zero.
        /// </summary>
        [NonSerialized]
        private IConversation m_AutoConversation;
        [NonSerialized]
        private bool m_HasCreatedAutoConversation;
        [NonSerialized]
        private int m_Calls;
        [NonSerialized]
        private string m_ConversationDescription;

        protected internal virtual void BeginAutoConversation()
        {
            // m_Calls counts nesting across all calls, including those that open nothing, so only
            // the outermost EndAutoConversation closes the conversation.
            m_Calls++;

            var wasTransient = m_IsTransient;
            if (m_WasTransientAtBeginAutoConversation == null)
            {
                m_WasTransientAtBeginAutoConversation = new Stack<bool>();
            }
            // The push happens before the early return, so every Begin leaves an entry for its End
            // to pop.
            m_WasTransientAtBeginAutoConversation.Push(wasTransient);
            // No conversation is opened without a store, for a transient object, or before
            // initialization is complete.
            if (DomainModelStore == null || wasTransient || !InitializationComplete)
            {
                return;
            }
            // The flag is only ever set here, never cleared by a later nested Begin, so a
            // conversation this object created stays owned until the outermost End. The out
            // parameter still overwrites m_AutoConversation.
            if (DomainModelStore.BeginOrReuseConversation(ConversationDescription, false, out m_AutoConversation))
            {
                m_HasCreatedAutoConversation = true;
            }
        }

        protected internal virtual void EndAutoConversation(bool success)
        {
            m_Calls--;
            // Pops the entry pushed by the matching Begin, so calls skipped at Begin are skipped
            // here too.
            if (DomainModelStore == null || m_WasTransientAtBeginAutoConversation.Pop() || !InitializationComplete)
            {
                return;
            }
            // A reused conversation was not created here and is left open.
            if (!m_HasCreatedAutoConversation)
            {
                return;
            }
            // An object that has turned transient again through ObjectVersion leaves its
            // conversation untouched.
            if (IsTransient)
            {
                return;
            }
            if (m_AutoConversation == null)
            {
                throw new InvalidOperationException("Detected a corrupt conversation state in AutoConversation implementation - lost handle to conversation.");
            }
            // A negative count means more Ends than Begins.
            if (m_Calls < 0)
            {
                throw new InvalidOperationException("Detected a corrupt conversation state in AutoConversation implementation - trying to close more conversations than opened before.");
            }
            // Example: Begin, Begin, End leaves m_Calls at 1 and returns here. The next End brings
            // it to 0 and commits or rolls back.
            if (m_Calls > 0)
            {
                return;
            }
            if (success)
            {
                m_AutoConversation.Commit();
            }
            else
            {
                m_AutoConversation.Rollback();
            }
            // Resetting both lets the next outermost Begin open a fresh conversation.
            m_HasCreatedAutoConversation = false;
            m_AutoConversation = null;
        }

        protected internal virtual void EndAutoConversation()
        {
            // Shorthand for a successful end, which commits.
            EndAutoConversation(true);
        }
        #endregion

        #region IMessageBusAware

        public virtual IMessageBus MessageBus
        {
            get { return m_MessageBus; }
            set { m_MessageBus = value; }
        }

        /// <summary>
        /// Not serialized. After deserialization it is null until set, and NotifyMessageBus then
        /// sends nothing.
        /// </summary>
        [NonSerialized]
        private IMessageBus m_MessageBus;
        #endregion

        public virtual bool TryGetParent(out IDomainBase parent)
        {
            // The base object reports no parent and no parent collection, returning false with
            // null.
            parent = null;
            return false;
        }

        public virtual bool TryGetParentCollection(out IBindingList parentCollection)
        {
            parentCollection = null;
            return false;
        }

        private int m_ObjectVersion;

        public virtual int ObjectVersion 
        {
            get { return m_ObjectVersion; }
            set
            {
                m_ObjectVersion = value;
                // The version also decides transience: 0 or below means transient. For example,
                // setting 1 makes the object persistent, which changes Equals and IsReferenced.
                // GetHashCode keeps whatever value it computed first.
                m_IsTransient = value <= 0;
            }
        }

        private bool m_IsDirty;

        [Browsable(false)]
        public virtual bool IsDirty
        {
            get { return m_IsDirty; }
            set
            {
                // The persister is told only on the change from clean to dirty, so setting true
                // repeatedly enqueues once. Setting false never dequeues.
                if (value && !m_IsDirty)
                {
                    var persister = GetPersister();
                    if (persister != null)
                    {
                        persister.Enqueue(this);
                    }
                }
                m_IsDirty = value;
            }
        }

        /// <summary>
        /// Starts transient and changes only through ObjectVersion.
        /// </summary>
        private bool m_IsTransient = true;

        public virtual bool IsTransient
        {
            get { return m_IsTransient; }
        }

        [NonSerialized]
        private IExtendingPropertyService m_ExtendingPropertyService;

        public virtual IExtendingPropertyService ExtendingPropertyService
        {
            get
            {
                return m_ExtendingPropertyService;
            }
            set
            {
                m_ExtendingPropertyService = value;
            }
        }

        private bool m_InitializationComplete;

        public virtual bool InitializationComplete
        {
            get { return m_InitializationComplete; }
        }

        public virtual void LoadInitializationCompleted()
        {
            // Clears the dirtiness caused by setting loaded values and takes the object out of the
            // persister queue. It then enables bus notifications and auto conversations, which
            // wait for InitializationComplete.
            IsDirty = false;
            var persister = GetPersister();
            if (persister != null)
            {
                persister.Dequeue(this);
            }
            m_InitializationComplete = true;
        }

        public virtual void NewInstanceInitializationCompleted()
        {
            // A new instance is registered with the persister as new instead of being dequeued.
            // Its dirty flag is left as it is.
            var persister = GetPersister();
            if (persister != null)
            {
                persister.MarkAsNew(this);
            }
            m_InitializationComplete = true;
        }

        public virtual bool TryGetParentObject(out IParent parent)
        {
            IBindingList parentCollection;
            if(TryGetParentCollection(out parentCollection))
            {
                // The parent collection is cast to IParent, which IDomainCollection<T> includes. A
                // collection without it throws InvalidCastException.
                parent = (IParent)parentCollection;
                return true;
            }
            parent = null;
            return false;
        }

        #region IDataErrorInfo

        private Dictionary<string, string> m_Errors;
        private string m_InstanceError;
        
        /// <summary>
        /// Column errors, created on first access. ResetErrors drops the whole dictionary.
        /// </summary>
        private Dictionary<string, string> Errors
        {
            get
            {
                return m_Errors ?? (m_Errors = new Dictionary<string, string>());
            }
        }

        public virtual void SetError(string errorMessage)
        {
            m_InstanceError = errorMessage;
        }

        public virtual void SetError(string columnName, string errorMessage)
        {
            // Removing first lets a column's message be replaced without Dictionary.Add throwing
            // on a duplicate key.
            RemoveError(columnName);
            Errors.Add(columnName, errorMessage);
        }

        public virtual void RemoveError()
        {
            m_InstanceError = null;
        }

        public virtual void RemoveError(string columnName)
        {
            if(Errors.ContainsKey(columnName))
            {
                Errors.Remove(columnName);
            }
        }

        public virtual void ResetErrors()
        {
            m_Errors = null;
            m_InstanceError = null;
        }

        public virtual string Error
        {
            get
            {
                // Returns null, not an empty string, when neither an instance error nor a column
                // error is set.
                if (Errors.Count == 0 && string.IsNullOrEmpty(m_InstanceError))
                {
                    return null;
                }
                
                // Example: instance error Invalid and column Name with Required give Invalid, a
                // line break, Name: Required, and a line break.
                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(m_InstanceError))
                {
                    sb.AppendLine(m_InstanceError);
                }
                if (Errors.Count > 0)
                {
                    foreach (var keyValuePair in Errors)
                    {
                        sb.AppendFormat("{0}: {1}", keyValuePair.Key, keyValuePair.Value);
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                string message;
                if (Errors.TryGetValue(columnName, out message))
                {
                    return message;
                }
                // A column without an error yields an empty string.
                return string.Empty;
            }
        }

        #endregion

        protected virtual IPersister GetPersister()
        {
            // The persister is reached only when the store implements IPersisterAware. Otherwise,
            // or with no store, null is returned and callers skip persister work.
            var domainModelStoreAware = m_DomainModelStore as IPersisterAware;
            if (domainModelStoreAware == null)
            {
                return null;
            }
            return domainModelStoreAware.Persister;
        }

        protected virtual T GetDomainRepository<T>(string id) where T : IDomainRepository
        {
            // Requires DomainModelStore to be an INHibernateStore. The id is passed on unchanged.
            return ((INHibernateStore)DomainModelStore).GetDomainRepository<T>(id);
        }

        private readonly long m_TransientId;

        public virtual long TransientId
        {
            get { return m_TransientId; }
        }

        private readonly int m_TransientHashCode;

        [NonSerialized]
        private int? m_HashCode;

        private string ConversationDescription
        {
            get
            {
                // Built on first use from the instance type, then kept.
                if (string.IsNullOrEmpty(m_ConversationDescription))
                {
                    m_ConversationDescription = string.Format("AutoConversation for {0}", this.GetInstanceType());
                }
                return m_ConversationDescription;
            }
        }

        public virtual int CompareTo(object obj)
        {
            if (obj == null)
            {
                // Any object sorts after null.
                return 1;
            }
            var domainBase = obj as IDomainBase;
            if (domainBase == null)
            {
                // Non-domain objects cannot be ordered against this one.
                throw new ArgumentException("The provided object is not of type IDomainBase", "obj");
            }
            return CompareTo(domainBase);
        }

        public virtual int CompareTo(IDomainBase domainBase)
        {
            // Ordering follows TransientId, not Id, so it works the same for transient and
            // persistent objects.
            return TransientId.CompareTo(domainBase.TransientId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The VirtualDomainBase overload is tried first because it reads the other object's
            // fields directly. Other IDomainBase implementations go through their properties.
            var domainBaseObject = obj as VirtualDomainBase;
            if (domainBaseObject != null)
            {
                return Equals(domainBaseObject);
            }
            var domainBase = obj as IDomainBase;
            if (domainBase == null)
            {
                return false;
            }
            return Equals(domainBase);
        }

        public virtual bool Equals(IDomainBase otherObject)
        {
            if (ReferenceEquals(this, otherObject))
            {
                return true;
            }
            // Distinct objects are never equal while either side is transient.
            if (m_IsTransient || otherObject.IsTransient)
            {
                return false;
            }

            // The field is used when positive. Otherwise the virtual Id property is used, which a
            // subclass may override.
            var id = m_Id > 0 ? m_Id : Id;
            if (id != otherObject.Id)
            {
                return false;
            }

            // The same id is not enough: objects of different types that both have id 42 are not
            // equal.
            return this.GetInstanceType() == otherObject.GetInstanceType();
        }

        public virtual bool Equals(VirtualDomainBase otherObject)
        {
            if (ReferenceEquals(this, otherObject))
            {
                return true;
            }
            if (m_IsTransient || otherObject.m_IsTransient)
            {
                return false;
            }

            var id = m_Id > 0 ? m_Id : Id;
            // The other side resolves its id the same way: from the field when positive, otherwise
            // from the Id property.
            var otherId = otherObject.m_Id > 0 ? otherObject.m_Id : otherObject.Id;
            if (id != otherId)
            {
                return false;
            }

            return this.GetInstanceType() == otherObject.GetInstanceType();
        }

        /// <summary>
        /// Taken once and kept, so an object hashed while transient stays findable in hash sets
        /// after it is stored. A persistent object hashes by Id and type, like Equals.
        /// </summary>
        public override int GetHashCode()
        {
            // Computed on the first call and never recomputed, even after the object becomes
            // persistent.
            if (!m_HashCode.HasValue)
            {
                // For a persistent object with id 42 this is 16674 XOR the type's hash code. A
                // transient object uses the hash of its TransientId.
                m_HashCode = m_IsTransient ? m_TransientHashCode : ((m_Id > 0 ? m_Id : Id) * 397) ^ this.GetInstanceType().GetHashCode();
            }
            return m_HashCode.Value;
        }

        public static bool operator ==(VirtualDomainBase a, IDomainBase b)
        {
            // Equal references, including two nulls, are equal. If exactly one side is null they
            // are unequal. Otherwise Equals(IDomainBase) decides.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(null, a) || ReferenceEquals(null, b))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(VirtualDomainBase a, IDomainBase b)
        {
            // Goes through object.Equals, which handles nulls and then calls the virtual
            // Equals(object) of a.
            return !object.Equals(a, b);
        }
    }
}
