/*
 * Reads an object graph from XML. It calls back into each IXmlSerializable3 object so the object
 * reads its own attributes and child elements, and it keeps an id-to-object map so that later
 * refId attributes resolve to objects already read. ReadXml starts a document: it resets that map,
 * reads the root, then disposes the reader. Its validating path can also swap a freshly read
 * entity for one that already exists: the new instance is merged into the existing one, the id is
 * remapped, and the discarded objects are collected. The reader must sit on the element in
 * question when any id or refId is read.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Ixvivex.Core.Utilities.Properties;

    public class XmlDeserializer : IXmlDeserializer, IDisposable, IValidatingAndMergingXmlDeserializer
    {
        /// <summary>
        /// Maps each id attribute value read so far to its object. Initialize replaces it at the
        /// start of every ReadXml.
        /// </summary>
        private IDictionary<int, object> m_IdObjects = new Dictionary<int, object>();
        private readonly IMergeHandler m_DefaultMergeHandler = new DefaultMergeHandler();
        private readonly IEntityValidator m_DefaultEntityValidator = new DefaultEntityValidator();
        private readonly IDictionary<Type, IMergeHandler> m_MergeHandlers = new Dictionary<Type, IMergeHandler>();
        private readonly IDictionary<Type, IEntityValidator> m_EntityValidators = new Dictionary<Type, IEntityValidator>();
        /// <summary>
        /// Collects deserialized instances (and their unused children) that were merged into
        /// existing entities and so dropped from the graph.
        /// </summary>
        private readonly IList<object> m_UnusedSerializableObjects = new List<object>();
        /// <summary>
        /// Ids whose objects were replaced by existing entities; GetReferencedInstance(string, out)
        /// checks it to report that a reference points to a reused instance.
        /// </summary>
        private readonly SortedList<int, object> m_IdsOfReplacedInstances = new SortedList<int, object>();
        private XmlReader m_Reader;
        private bool m_CheckNamespaceOnRead;
        private bool m_Disposed;

        public XmlReader Reader
        {
            get
            {
                return m_Reader;
            }

            protected set 
            {
                m_Reader = value;
            }
        }

        /// <summary>
        /// When true, ReadElement requires the element's own xmlns attribute to equal the object's
        /// Namespace.
        /// </summary>
        public bool CheckNamespaceOnRead { get { return m_CheckNamespaceOnRead; } set { m_CheckNamespaceOnRead = value; } }

        public IDictionary<int, object> IdObjects
        {
            get { return m_IdObjects; }
            set { m_IdObjects = value; }
        }

        public virtual void ReadXml(Stream stream, IXmlSerializable3 serializableObject)
        {
            // Initialize creates the reader, so it must run before the using block takes ownership
            // of the reader.
            this.Initialize(stream);
            // Disposing the reader does not close the caller's stream, because the settings leave
            // CloseInput at its default of false.
            using (this.Reader)
            {
                this.ReadElement(serializableObject, serializableObject.TagName, true);
            }

            // The reader is cleared here, so Dispose finds nothing to close after a completed
            // read.
            this.Reader = null;
        }

        protected virtual void Initialize(Stream stream)
        {
            // A new dictionary is created, so ids from an earlier document, or a map assigned
            // through IdObjects, do not carry over.
            this.m_IdObjects = new Dictionary<int, object>();
            this.m_IdsOfReplacedInstances.Clear();
            // With comments and whitespace skipped, MoveToContent and IsStartElement land directly
            // on elements.
            var settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true };
            this.Reader = XmlReader.Create(stream, settings);
        }

        public virtual void ReadElement(IXmlSerializable3 serializableObject)
        {
            this.ReadElement(serializableObject, serializableObject.TagName, false);
        }

        public virtual void ReadElement(IXmlSerializable3 serializableObject, string tagName)
        {
            this.ReadElement(serializableObject, tagName, false);
        }

        public virtual void ReadElement(IXmlSerializable3 serializableObject, string tagName, bool isRoot)
        {
            // Attributes are read while the reader is still on the start tag; ReadStartElement
            // then moves past it. The order matters because attributes are no longer reachable
            // afterwards.
            this.m_Reader.MoveToContent();
            this.CheckElementNamespace(serializableObject);
            this.ReadElementAttributes(serializableObject);
            // An empty element such as <a id="3"/> has no end tag, so only ReadStartElement is
            // called to step past it; calling ReadEndElement would throw.
            if (!this.m_Reader.IsEmptyElement)
            {
                // ReadStartElement throws an XmlException if the current element's name differs
                // from tagName.
                this.m_Reader.ReadStartElement(tagName);
                this.DoReadElement(serializableObject, isRoot);
                this.m_Reader.ReadEndElement();
            }
            else
            {
                this.m_Reader.ReadStartElement(tagName);
            }
        }

        /// <summary>
        /// Resolves a reference element through its refId attribute and steps past it. Both a
        /// missing refId and -1 resolve to null, which is turned into an InvalidOperationException.
        /// </summary>
        public virtual IXmlSerializable3 GetReferencedInstance(string tagName)
        {
            this.m_Reader.MoveToContent();
            var referencedObject = (IXmlSerializable3)this.GetReferencedObject();
            if (referencedObject == null)
            {
                throw new InvalidOperationException(Resources.GetReferencedInstanceIsNull);
            }

            this.m_Reader.ReadStartElement(tagName);
            return referencedObject;
        }

        protected virtual void DoReadElement(IXmlSerializable3 serializableObject, bool isRoot)
        {
            // Objects that implement the interceptor interface get hooks immediately before and
            // after their child elements are read.
            var hasInterceptor = serializableObject is IXmlSerializable3Interceptor2;
            if (serializableObject is IXmlSerializable3Interceptor2)
            {
                ((IXmlSerializable3Interceptor2)serializableObject).BeforeReadXmlElements(this);
            }

            serializableObject.ReadXmlElements(this.m_Reader, this);

            if (hasInterceptor)
            {
                ((IXmlSerializable3Interceptor2)serializableObject).AfterReadXmlElements(this);
            }
        }

        protected virtual void ReadElementAttributes(IXmlSerializable3 serializableObject)
        {
            // The id is registered before the object's own attributes and children are read, so a
            // nested element whose refId points back to this object already resolves.
            this.ReadIdAttribute(serializableObject);
            serializableObject.ReadXmlAttributes(this.m_Reader, this);
        }

        protected virtual void CheckElementNamespace(IXmlSerializable3 serializableObject)
        {
            // The check is skipped when it is turned off or when the object declares no namespace.
            // GetAttribute sees only an xmlns attribute on this element itself, so a namespace
            // inherited from a parent reads as null and fails the comparison.
            if (this.m_CheckNamespaceOnRead && !string.IsNullOrEmpty(serializableObject.Namespace))
            {
                var fileNamespace = Reader.GetAttribute("xmlns");
                if (serializableObject.Namespace != fileNamespace)
                {
                    throw new XmlNamespaceException(Resources.CheckElementNamespaceFailed);
                }
            }
        }

        public virtual void ReadElements<T>(string tagName, IList<T> children) where T : IXmlSerializable3, new()
        {
            // Reads consecutive sibling elements named tagName into children and stops at the
            // first element with a different name or at an end tag. Each child is read under its
            // own TagName.
            while (this.Reader.IsStartElement(tagName))
            {
                T child = new T();
                this.ReadElement(child);
                children.Add(child);
            }
        }

        protected virtual void ReadIdAttribute(IXmlSerializable3 serializableObject)
        {
            if (serializableObject.IsIdObject)
            {
                string id = this.m_Reader.GetAttribute("id");
                if (!string.IsNullOrEmpty(id))
                {
                    // Convert.ToInt32 throws on non-numeric text. An id of -1 means no object is
                    // registered, and a repeated id makes Dictionary.Add throw ArgumentException.
                    int idValue = Convert.ToInt32(id);
                    if (idValue != -1)
                    {
                        this.m_IdObjects.Add(idValue, serializableObject);
                    }
                }
            }
        }

        public object GetReferencedObject()
        {
            return this.GetReferencedObject("refId");
        }

        /// <summary>
        /// A missing attribute or -1 gives null. Any other value must already be in IdObjects,
        /// otherwise the indexer throws KeyNotFoundException, so references can only point to
        /// elements read earlier in the document.
        /// </summary>
        public virtual object GetReferencedObject(string attribute)
        {
            string id = this.m_Reader.GetAttribute(attribute);
            if (!string.IsNullOrEmpty(id))
            {
                int idValue = Convert.ToInt32(id);
                if (idValue == -1)
                {
                    return null;
                }

                return this.IdObjects[idValue];
            }

            return null;
        }

        public void AddIdObject(int id, object value)
        {
            this.IdObjects.Add(id, value);
        }

        public void RemoveIdObject(int id)
        {
            this.IdObjects.Remove(id);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path closes the reader. The finalizer path only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_Disposed)
            {
                if (disposing && Reader != null)
                {
                    Reader.Close();
                }
            }

            this.m_Disposed = true;
        }

        ~XmlDeserializer()
        {
            this.Dispose(false);
        }

        public IDictionary<Type, IMergeHandler> MergeHandlers { get { return this.m_MergeHandlers; } }
        public IDictionary<Type, IEntityValidator> EntityValidators { get { return this.m_EntityValidators; } }

        public IList<object> UnusedSerializableObjects { get { return this.m_UnusedSerializableObjects; } }

        public virtual bool ReadElementValidatingOrReuseEntity(ref IXmlSerializable3 serializableObject, string tagName, Type typeOfSerializableObject, out bool reusedEntity)
        {
            return this.ReadElementValidatingOrReuseEntity(null, ref serializableObject, tagName, typeOfSerializableObject, this.ReadElement, out reusedEntity);
        }

        public virtual bool ReadElementValidatingOrReuseEntity(object parent, ref IXmlSerializable3 serializableObject, string tagName, Type typeOfSerializableObject, out bool reusedEntity)
        {
            return this.ReadElementValidatingOrReuseEntity(parent, ref serializableObject, tagName, typeOfSerializableObject, this.ReadElement, out reusedEntity);
        }

        /// <summary>
        /// Reads an element, then either reuses an equal existing entity or validates the new one.
        /// Returns false only when no existing entity is found and the validator rejects the
        /// object, with reusedEntity false. On reuse, serializableObject is replaced by the
        /// existing instance.
        /// </summary>
        protected bool ReadElementValidatingOrReuseEntity(object parentOrNull, ref IXmlSerializable3 serializableObject, string tagName, Type typeOfSerializableObject, Action<IXmlSerializable3, string, bool> readElementAction, out bool reusedEntity)
        {
            // The id is taken before readElementAction moves the reader off the start tag.
            // GetIdForObject throws if the element carries no usable id.
            int idOfSerializedObject = this.GetIdForObject(serializableObject);
            readElementAction(serializableObject, tagName, false);
            var mergeHandler = this.GetMergeHandler(typeOfSerializableObject);
            IXmlSerializable3 existingObject;
            // Merge handlers and validators are looked up by typeOfSerializableObject rather than
            // by the runtime type, and fall back to the defaults.
            if (mergeHandler.TryGetExistingEntity(serializableObject, parentOrNull, out existingObject))
            {
                var childrenMergeHandler = mergeHandler as IChildrenAwareMergeHandler;
                if (childrenMergeHandler == null)
                {
                    mergeHandler.Merge(serializableObject, existingObject);
                    this.UnusedSerializableObjects.Add(serializableObject);
                }
                else
                {
                    IEnumerable<object> unusedChildren = childrenMergeHandler.MergeAndGetUnusedChildren(serializableObject, parentOrNull, existingObject);
                    this.UnusedSerializableObjects.Add(serializableObject);
                    this.UnusedSerializableObjects.AddRange(unusedChildren);
                }

                serializableObject = existingObject;
                // The id is remapped so that later refId attributes with this id resolve to the
                // existing entity. For example, if id 7 was read as a new object and merged,
                // IdObjects[7] becomes the existing entity.
                this.RemoveIdObject(idOfSerializedObject);
                this.AddIdObject(idOfSerializedObject, serializableObject);
                // SortedList.Add throws if the same id is replaced twice in one read.
                this.m_IdsOfReplacedInstances.Add(idOfSerializedObject, serializableObject);
                reusedEntity = true;
                return true;
            }

            reusedEntity = false;
            var entityValidator = this.GetEntityValidator(typeOfSerializableObject);
            if (!entityValidator.IsValid(serializableObject))
            {
                return false;
            }

            // A valid new entity is handed to the validator's Update together with the parent,
            // which may be null.
            entityValidator.Update(serializableObject, parentOrNull);
            return true;
        }

        private IEntityValidator GetEntityValidator(Type typeOfDeserializedObject)
        {
            IEntityValidator result;
            if (!this.EntityValidators.TryGetValue(typeOfDeserializedObject, out result))
            {
                result = this.m_DefaultEntityValidator;
            }

            return result;
        }

        private IMergeHandler GetMergeHandler(Type typeOfDeserializedObject)
        {
            IMergeHandler result;
            if (!this.MergeHandlers.TryGetValue(typeOfDeserializedObject, out result))
            {
                result = this.m_DefaultMergeHandler;
            }

            return result;
        }

        /// <summary>
        /// Returns the element's positive or non-(-1) id. Throws ArgumentException when the object
        /// is not an id object, the attribute is absent or empty, or its value is -1.
        /// </summary>
        protected virtual int GetIdForObject(IXmlSerializable3 serializableObject)
        {
            if (serializableObject.IsIdObject)
            {
                string id = this.m_Reader.GetAttribute("id");
                if (!string.IsNullOrEmpty(id))
                {
                    int idValue = Convert.ToInt32(id);
                    if (idValue != -1)
                    {
                        return idValue;
                    }
                }
            }

            throw new ArgumentException("The provided object does not have an id.", "serializableObject");
        }

        /// <summary>
        /// Returns false only when refId names an instance that replaced a deserialized one, and
        /// true otherwise, including when instance comes back null because refId is missing or -1.
        /// An unknown id throws KeyNotFoundException.
        /// </summary>
        public bool GetReferencedInstance(string tagName, out IXmlSerializable3 instance)
        {
            bool isNewInstance = true;
            instance = null;
            this.m_Reader.MoveToContent();
            string id = this.m_Reader.GetAttribute("refId");
            if (!string.IsNullOrEmpty(id))
            {
                int idValue = Convert.ToInt32(id);
                if (idValue != -1)
                {
                    if (this.m_IdsOfReplacedInstances.ContainsKey(idValue))
                    {
                        isNewInstance = false;
                    }
                    
                    instance = (IXmlSerializable3)this.IdObjects[idValue];
                }
            }

            this.m_Reader.ReadStartElement(tagName);
            return isNewInstance;
        }
    }
}
