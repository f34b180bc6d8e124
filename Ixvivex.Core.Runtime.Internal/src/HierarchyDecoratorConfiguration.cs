/*
 * Holds one hierarchy decorator's id, type name and implementation, filled from the attributes of
 * its XML element when read through IXmlSerializable. It is then tied to the extension that
 * declares it by a single Configure call, and it returns its id from ToString.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Internal {
    /// <summary>
    /// Read from bundle XML through IXmlSerializable, like <see cref="LabelDecoratorConfiguration"/>;
    /// only reading is supported.
    /// </summary>
    [XmlRoot(XmlElementName, Namespace="http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable=false)]
    public sealed class HierarchyDecoratorConfiguration : IConfigurationElement, IRuntimePart, IIdentifiable<string>, IXmlSerializable {
        /// <summary>
        /// Used by the XmlRoot attribute, so the serializer matches elements of this name in the
        /// bundle namespace.
        /// </summary>
        public const string XmlElementName = "hierarchyDecorator";

        private string m_Id;
        private string m_TypeName;
        private string m_Implementation;
        /// <summary>
        /// Null until Configure stores a value; a non-null value is what makes any later Configure
        /// call throw.
        /// </summary>
        private IExtension m_DeclaringExtension;

        public string Id {
            get {
                return m_Id;
            }
        }

        public string TypeName {
            get {
                return m_TypeName;
            }
        }

        public string Implementation {
            get {
                return m_Implementation;
            }
        }

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads only the three attributes of the current element; an attribute that is absent
        /// leaves its field null, since GetAttribute returns null for it.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader) {
            m_Id = reader.GetAttribute("id");
            m_TypeName = reader.GetAttribute("typeName");
            m_Implementation = reader.GetAttribute("implementation");
        }

        void IXmlSerializable.WriteXml(XmlWriter writer) {
            throw new NotImplementedException();
        }

        #endregion // IXmlSerializable Members

        #region IConfigurationElement Members

        IExtension IConfigurationElement.DeclaringExtension {
            get {
                return m_DeclaringExtension;
            }
        }

        /// <summary>
        /// The first call with a non-null extension fixes the owner for good, and any later call
        /// throws, even with the same extension. A first call with null leaves the field null, so a
        /// later call can still set it.
        /// </summary>
        void IConfigurationElement.Configure(IExtension declaringExtension) {
            if(m_DeclaringExtension == null) {
                m_DeclaringExtension = declaringExtension;
            }
            else {
                throw new InvalidOperationException("Illegal Attempt To Configure Extension Twice");
            }
        }

        #endregion // IConfigurationElement Members

        /// <summary>
        /// Gives the id, so this is null when the element had no id attribute.
        /// </summary>
        public override string ToString() {
            return this.Id;
        }
    }
}
