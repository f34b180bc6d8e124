/*
 * Holds one label decorator declaration read from XML: the id, display name, description,
 * decorated type name, normal and selected icon ids, and the implementation to build. ReadXml is
 * the only place that sets these values, and IConfigurationElement.Configure attaches the
 * declaring extension once.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Internal {
    [XmlRoot("labelDecorator", Namespace="http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable=false)]
    public sealed class LabelDecoratorConfiguration : IConfigurationElement, IRuntimePart, IIdentifiable<string>, IXmlSerializable {
        public const string XmlElementName = "labelDecorator";

        private string m_Id;
        private string m_Name;
        private string m_Description;
        private string m_TypeName;
        private string m_IconId;
        private string m_SelectedIconId;
        private string m_Implementation;
        /// <summary>
        /// Set by Configure and null until then.
        /// </summary>
        private IExtension m_DeclaringExtension;

        public LabelDecoratorConfiguration() { }

        public string Id {
            get {
                return m_Id;
            }
        }

        public string Name {
            get {
                return m_Name;
            }
        }

        public string Description {
            get {
                return m_Description;
            }
        }

        public string TypeName {
            get {
                return m_TypeName;
            }
        }

        public string IconId {
            get {
                return m_IconId;
            }
        }

        public string SelectedIconId {
            get {
                return m_SelectedIconId;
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
        /// Reads all seven values from attributes of the current element. XmlReader.GetAttribute
        /// returns null for a missing attribute, so absent values stay null rather than becoming
        /// empty strings.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader) {
            m_Id = reader.GetAttribute("id");
            m_Name = reader.GetAttribute("name");
            m_Description = reader.GetAttribute("description");
            m_TypeName = reader.GetAttribute("typeName");
            m_IconId = reader.GetAttribute("iconId");
            m_SelectedIconId = reader.GetAttribute("selectedIconId");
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
        /// Accepts the first non-null extension and throws InvalidOperationException on any later
        /// call, even one passing the same extension; a null argument leaves the field null, so a
        /// later call still succeeds.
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

        #region IIdentifiable<string> Members

        /// <summary>
        /// Explicit interface implementation that forwards to the public Id.
        /// </summary>
        string IIdentifiable<string>.Id {
            get {
                return this.Id;
            }
        }

        /// <summary>
        /// Returns null until ReadXml has set the id.
        /// </summary>
        public override string ToString() {
            return this.Id;
        }

        #endregion
    }
}
