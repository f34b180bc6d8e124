/*
 * Pairs a key binding configuration with a SourceStatus and reads and writes the pair as XML. The
 * element carries the status as an attribute and may hold one nested keyBinding child. KeyBinding
 * reads and writes that child through KeyBindingConfiguration's own IXmlSerializable methods.
 */
#region Using directives

using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

#endregion

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// Holds a configuration of a key binding and a status flag to
    /// establish the resolved, applied and contribution statuses.
    /// </summary>
    [XmlRoot(XmlElementName, Namespace = XmlSchemaNamespace, IsNullable = false)]
    internal sealed class KeyBinding: ITypedXmlSerializable
    {
        // private fields

        private KeyBindingConfiguration m_Config;
        /// <summary>
        /// Free to change after construction through the Status setter, unlike the configuration.
        /// </summary>
        private SourceStatus m_Status;

        // public constants

        public const string XmlTypeName = "KeyBinding";
        public const string XmlElementName = "extendedKeyBinding";
        public const string XmlSchemaNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

        // constructor

        public KeyBinding()
        {
        }

        /// <summary>
        /// Neither argument is checked; with a null cfg, WriteXml writes no keyBinding child.
        /// </summary>
        public KeyBinding(SourceStatus status, KeyBindingConfiguration cfg)
        {
            m_Status = status;
            m_Config = cfg;
        }

        // public properties

        public KeyBindingConfiguration Config
        {
            get { return m_Config; }
        }

        public SourceStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        // public methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Moves onto the element first, so the status attribute can be read from it.
            reader.MoveToContent();

            // Enum.Parse throws when the attribute is missing or is not a SourceStatus value.
            this.Status = (SourceStatus) Enum.Parse(typeof(SourceStatus), reader.GetAttribute("status"));

            // An empty element has no child, so the configuration keeps its earlier value and only
            // the start tag is consumed.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                return;
            }

            reader.ReadStartElement();

            if (reader.IsStartElement("keyBinding"))
            {
                KeyBindingConfiguration cfg = new KeyBindingConfiguration();
                ((IXmlSerializable) cfg).ReadXml(reader);
                m_Config = cfg;
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The status goes first because attributes must be written before any child element.
            writer.WriteAttributeString("status", this.Status.ToString());
            if (this.Config != null)
            {
                writer.WriteStartElement("keyBinding", XmlSchemaNamespace);
                ((IXmlSerializable) this.Config).WriteXml(writer);
                // Writes an explicit closing tag even when the configuration writes no content.
                writer.WriteFullEndElement();
            }
        }

        #region ITypedXmlSerializable Members

        string ITypedXmlSerializable.XmlSchemaNamespace
        {
            get { return XmlSchemaNamespace; }
        }

        string ITypedXmlSerializable.XmlTypeName
        {
            get { return XmlTypeName; }
        }

        string ITypedXmlSerializable.XmlElementName
        {
            get { return XmlElementName; }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // A shallow copy, so the clone shares the same KeyBindingConfiguration instance.
            return MemberwiseClone();
        }

        #endregion

        #region ToString override

        public override string ToString()
        {
            // Needs Config to be set. For example, with sequence "Ctrl+S" and id "save", the text
            // starts with "Ctrl+S (save)" and ends with the status name in brackets.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1}) [{2}]", Config.Sequence, Config.KeyBindingId, Status.ToString());
        }

        #endregion
    }
}
