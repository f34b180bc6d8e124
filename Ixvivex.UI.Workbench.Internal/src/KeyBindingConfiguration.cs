/*
 * Holds one key binding: its id, the key sequence, the action it triggers, the part type it
 * applies to and whether modifier keys are ignored. It reads and writes itself as a keyBinding XML
 * element with attributes only. KeyBinding embeds it as a child element and relies on ReadXml
 * leaving the reader past this element. The id can only be set by a constructor or by ReadXml; the
 * other values have setters.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Cfg;
using Ixvivex.Core.Utilities;

#endregion

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Defines configuration for a keybinding
	/// </summary>
	[XmlRoot("keyBinding", Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[LabelDecorator("ixvivex.ui.workbench.internal.labelDecorators.keyBindingCfgLabeler", IconId = "defaulticons.keyboard.png", SelectedIconId = "defaulticons.keyboard.png")]
	internal sealed class KeyBindingConfiguration: ITypedXmlSerializable
	{
	    #region Public constants

	    public const string XmlSchemaResource = "Ixvivex.UI.Workbench.Schemas.KeyBindingContribution.xsd";
		/// <summary>
		/// The same element name appears in the XmlRoot attribute above.
		/// </summary>
		public const string XmlElementName = "keyBinding";
		public const string XmlTypeName = "KeyBindingConfiguration";
	    #endregion

        #region Private Variables

        private string		m_KeyBindingId;
        private string		m_Sequence;
        private string		m_ActionId;
        private string		m_PartTypeId;
        private bool		m_IgnoreModifiers;
	    #endregion
        #region Constructors

        /// <summary>
        /// Leaves every field null or false until ReadXml fills them, as XML reading needs a
        /// parameterless constructor.
        /// </summary>
        public KeyBindingConfiguration()
        {
        }


        public KeyBindingConfiguration(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                // Thrown for both null and empty ids.
                throw new StringArgumentException("id");
            }

            m_KeyBindingId = id;
        }


        /// <summary>
        /// Chains to the id constructor, so the id check applies here too; the other values are
        /// stored without checks.
        /// </summary>
        public KeyBindingConfiguration(string id, string sequence, string partTypeId, string actionId, bool ignoreModifiers)
            : this(id)
        {
            m_Sequence = sequence;
            m_PartTypeId = partTypeId;
            m_ActionId = actionId;
            m_IgnoreModifiers = ignoreModifiers;
        }


        #endregion

        #region Public properties
        /// <summary>
        /// Has no setter, so the id cannot change after construction or reading.
        /// </summary>
        public string KeyBindingId
        {
            get { return m_KeyBindingId; }
        }

        /// <summary>
        /// Gets or sets the sequence of this key binding
        /// </summary>
        public string Sequence
        {
            get { return m_Sequence; }
            set { m_Sequence = value; }
        }

        /// <summary>
        /// Gets or sets the targeted ActionId
        /// </summary>
        public string ActionId
        {
            get { return m_ActionId; }
            set { m_ActionId = value; }
        }

        /// <summary>
        /// Gets or sets the target part type
        /// </summary>
        public string PartTypeId
        {
            get { return m_PartTypeId; }
            set { m_PartTypeId = value; }
        }

        /// <summary>
        /// Gets or sets whether Control and Alt modifiers should be ignored
        /// </summary>
        public bool IgnoreModifiers
        {
            get { return this.m_IgnoreModifiers; }
            set { this.m_IgnoreModifiers = value; }
        }

        #endregion

        #region ITypedXmlSerializable Members

        /// <summary>
        /// Public as well as part of the interface, and returns the same namespace as the XmlRoot
        /// attribute.
        /// </summary>
        public string XmlSchemaNamespace
        {
            get { return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd"; }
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

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }


        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Moves onto the element first, so the attributes below are read from it.
            reader.MoveToContent();

            // The attributes id and actionId are required. The attributes sequence, partTypeId and
            // ignoreModifiers are optional; without partTypeId the binding is global (the empty id).
            m_KeyBindingId = XmlUtils.ReadRequiredAttributeString(reader, "id");
            m_Sequence = XmlUtils.ReadOptionalAttributeString(reader, "sequence");
            m_ActionId = XmlUtils.ReadRequiredAttributeString(reader, "actionId");
            // A missing part type is the empty one of the bindings for every part, which WriteXml
            // leaves out.
            m_PartTypeId = XmlUtils.ReadOptionalAttributeString(reader, "partTypeId") ?? string.Empty;
            m_IgnoreModifiers = XmlUtils.ReadOptionalAttributeBoolean(reader, "ignoreModifiers");

            // Both branches leave the reader past this element, which KeyBinding.ReadXml relies on
            // before its own ReadEndElement.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                return;
            }

            reader.ReadStartElement();
            // Any content between the tags is not read into this object.
            reader.ReadEndElement();
        }


        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // Attribute names match the ones ReadXml reads, so a written binding can be read back.
            XmlUtils.WriteRequiredAttributeString(writer, "id", this.KeyBindingId);
            XmlUtils.TryWriteAttributeString(writer, "sequence", this.Sequence);
            XmlUtils.WriteRequiredAttributeString(writer, "actionId", this.ActionId);
            XmlUtils.TryWriteAttributeString(writer, "partTypeId", this.PartTypeId);

            // The attribute is written only when it is true, so it appears in the output as "True"
            // and is absent otherwise.
            if (this.IgnoreModifiers)
            {
                XmlUtils.TryWriteAttributeString(writer, "ignoreModifiers", this.IgnoreModifiers.ToString());
            }
        }


        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // All fields are strings or a bool, so the shallow copy does not share any mutable
            // state with the original.
            return MemberwiseClone();
        }
        #endregion

        #region Additional helpers

        public override string ToString()
        {
            // For example, sequence "Ctrl+S" and action "file.save" give "[Ctrl+S] file.save"; a
            // null sequence gives "[] file.save", since concatenation treats null as empty.
            return "[" + this.Sequence + "] " + this.ActionId;
        }

        #endregion
    }
}
