/*
 * Writes an object graph as indented UTF-8 XML by calling back into each IXmlSerializable3 object
 * for its attributes and child elements. Each id object gets a numeric id the first time it is
 * written. Any later occurrence of the same object is written as a "<tagName>Ref" element with a
 * refId attribute, which XmlDeserializer resolves back to the object. WriteXml resets the id maps
 * and counter, writes the root, and disposes the writer. Setting PersistInstanceTypes adds an
 * instanceType attribute to every element.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Xml;
    using Ixvivex.Core.Utilities.Reflection;

    public class XmlSerializer : IXmlSerializer, IDisposable
    {
        public const string InstanceTypeXmlAttributeName = "instanceType";

        /// <summary>
        /// The two maps mirror each other: object to id and id to object. Both are filled only by
        /// AddObjectId.
        /// </summary>
        private Dictionary<object, int> m_ObjectIds = new Dictionary<object, int>();
        private Dictionary<int, object> m_IdObjects = new Dictionary<int, object>();
        
        private XmlWriter m_Writer;
        private bool m_PersistInstanceTypes;
        /// <summary>
        /// The last id handed out. It is reset to 0 per document, so ids start at 1.
        /// </summary>
        private int m_Id;
        private bool m_Disposed;

        public XmlWriter Writer
        {
            get
            {
                return this.m_Writer;
            }

            protected set
            {
                this.m_Writer = value;
            }
        }

        public bool PersistInstanceTypes { get { return m_PersistInstanceTypes; } set { m_PersistInstanceTypes = value; } }

        protected Dictionary<object, int> ObjectIds
        {
            get { return this.m_ObjectIds; }
            set { this.m_ObjectIds = value; }
        }

        protected Dictionary<int, object> IdObjects
        {
            get
            {
                return this.m_IdObjects;
            }

            set
            {
                this.m_IdObjects = value;
            }
        }

        /// <summary>
        /// Advances the counter past any id already taken; for example, with m_Id at 0 and id 1
        /// already in IdObjects, the object gets 2. Dictionary.Add throws if the object already has
        /// an id.
        /// </summary>
        public virtual int AddObjectId(object o)
        {
            do
            {
                this.m_Id++;
            }
            while (this.m_IdObjects.ContainsKey(this.m_Id));

            this.m_ObjectIds.Add(o, this.m_Id);
            this.m_IdObjects.Add(this.m_Id, o);
            return this.m_Id;
        }

        /// <summary>
        /// Returns -1 for an object with no id, the same value the reader treats as no object.
        /// </summary>
        public int GetIdForObject(object o)
        {
            if (this.ObjectIds.ContainsKey(o))
            {
                return this.ObjectIds[o];
            }

            return -1;
        }

        public virtual void WriteXml(IXmlSerializable3 serializableObject, Stream outputStream)
        {
            this.Initialize(outputStream);
            // XmlWriter.Create leaves CloseOutput false by default, so disposing the writer does
            // not close outputStream.
            using (this.Writer)
            {
                this.Writer.WriteStartDocument();
                this.WriteElement(serializableObject, serializableObject.TagName, true);
                this.Writer.WriteEndDocument();
                this.Writer.Flush();
            }

            this.Writer = null;
        }

        protected virtual void Initialize(Stream outputStream)
        {
            this.ObjectIds.Clear();
            this.IdObjects.Clear();

            this.m_Id = 0;

            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            this.Writer = XmlWriter.Create(outputStream, settings);
        }

        public virtual void WriteElement(IXmlSerializable3 serializableObject)
        {
            this.WriteElement(serializableObject, serializableObject.TagName, false);
        }

        public virtual void WriteElement(IXmlSerializable3 serializableObject, string tagName)
        {
            this.WriteElement(serializableObject, tagName, false);
        }

        /// <summary>
        /// A null object writes nothing. An id object that already has an id is written as a
        /// reference element, while every other object is written in full.
        /// </summary>
        public virtual void WriteElement(IXmlSerializable3 serializableObject, string tagName, bool isRoot)
        {
            if (serializableObject == null)
            {
                return;
            }

            if (!serializableObject.IsIdObject || !this.m_ObjectIds.ContainsKey(serializableObject))
            {
                this.Writer.WriteStartElement(tagName, serializableObject.Namespace);
                // Attributes, including the id, are written before the children. This registers
                // the object's id first, so a child that points back to it is written as a Ref
                // instead of recursing without end.
                this.WriteElementAttributes(serializableObject);
                this.DoWriteXmlElements(serializableObject, isRoot);
                this.Writer.WriteEndElement();
            }
            else
            {
                this.WriteRefElement(tagName, serializableObject);
            }
        }

        protected virtual void DoWriteXmlElements(IXmlSerializable3 serializableObject, bool isRoot)
        {
            serializableObject.WriteXmlElements(this.Writer, this);
        }

        protected virtual void WriteElementAttributes(IXmlSerializable3 serializableObject)
        {
            this.WriteIdAttribute(serializableObject);
            this.WriteInstanceTypeAttribute(serializableObject);
            serializableObject.WriteXmlAttributes(this.Writer, this);
        }

        public void WriteElements<T>(IList<T> children) where T : IXmlSerializable3
        {
            foreach (T element in children)
            {
                this.WriteElement(element);
            }
        }

        /// <summary>
        /// A null value omits the attribute altogether, so a reader's GetAttribute returns null for
        /// it.
        /// </summary>
        public void WriteAttribute(IXmlSerializable3 serializableObject, string attributeName, string value)
        {
            if (value != null)
            {
                this.Writer.WriteStartAttribute(attributeName);
                this.Writer.WriteValue(value);
                this.Writer.WriteEndAttribute();
            }
        }

        public void WriteAttribute(IXmlSerializable3 serializableObject, string attributeName, string value, string nameSpace)
        {
            if (value != null)
            {
                this.Writer.WriteStartAttribute(attributeName, nameSpace);
                this.Writer.WriteValue(value);
                this.Writer.WriteEndAttribute();
            }
        }

        protected void WriteRefElement(string localName, object value)
        {
            // The element name gets a "Ref" suffix, so the reading side must pass that suffixed
            // name to GetReferencedInstance.
            this.Writer.WriteStartElement(localName + "Ref");
            this.WriteRefAttribute(value, "refId");
            this.Writer.WriteEndElement();
        }

        protected virtual void WriteIdAttribute(IXmlSerializable3 value)
        {
            if (value.IsIdObject)
            {
                this.Writer.WriteStartAttribute("id");
                // AddObjectId both registers the object and returns the id that is written.
                this.Writer.WriteValue(this.AddObjectId(value));
                this.Writer.WriteEndAttribute();
            }
        }

        protected void WriteInstanceTypeAttribute(IXmlSerializable3 value)
        {
            if (this.m_PersistInstanceTypes)
            {
                this.Writer.WriteStartAttribute(InstanceTypeXmlAttributeName);
                // Written as "FullTypeName, AssemblyName": the text before the first comma of the
                // assembly's full name is kept, which is its simple name.
                this.Writer.WriteValue(string.Format("{0}, {1}", value.InstanceType.FullName, value.InstanceType.Assembly.FullName.Split(new char[] {','})[0]));
                this.Writer.WriteEndAttribute();
            }
        }

        protected void WriteRefAttribute(object value, string attribute)
        {
            if (value != null)
            {
                // The object must already have an id, otherwise the indexer throws
                // KeyNotFoundException. A null value writes no attribute, which the reader turns
                // into null.
                int id = this.m_ObjectIds[value];
                Trace.Assert(id > -1, "an Id less than 0 is not valid");
                this.Writer.WriteStartAttribute(attribute);
                this.Writer.WriteValue(id);
                this.Writer.WriteEndAttribute();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Flushes and closes the writer only when disposing explicitly while a writer is still
        /// assigned, for example after WriteXml threw before clearing it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.m_Disposed)
            {
                if (disposing && this.Writer != null)
                {
                    this.Writer.Flush();
                    this.Writer.Close();
                }
            }

            this.m_Disposed = true;
        }

        ~XmlSerializer()
        {
            this.Dispose(false);
        }
    }
}
