using System;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class is the serializable model for a toolarea that is not on a toolstripcontainer. it represents the naked toolbar itself.
    /// </summary>
    internal class DockToolbarContent : Content
    {
        #region Private member

        private string m_ToolbarTypeId;
        private int m_Offset;

        private const string XmlAttributeToolbarTypeId = "partType";
        private const string XmlAttributeOffset = "offset";

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new object of type <see cref="DockToolbarContent"/> for toolarea content serialization.
        /// </summary>
        /// <param name="toolstrip">The toolstrip, that this content for (not a rowpanel toolstrip) belongs to.</param>
        /// <param name="offset">The XMlOffset that represents the visible offset of the toolbar in it's panel.</param>
        public DockToolbarContent(DockToolStrip toolstrip, int offset)
        {
            // The toolbar is identified only by the type id of its part, so two toolbars of the
            // same part type cannot be told apart when restoring.
            m_ToolbarTypeId = toolstrip.ToolbarPart.TypeId;
            m_Offset = offset;
        }

        /// <summary>
        /// Creates a new object of type <see cref="DockToolbarContent"/> for toolarea content serialization / deserialization. 
        /// This constructor reads the given XML and overrides the member properites.
        /// </summary>
        /// <param name="reader">The reader object Open XMl file.</param>
        public DockToolbarContent(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        #endregion

        #region Properites

        /// <summary>
        /// Overrides the abstract class <see cref="Content.ContentType"/>
        /// </summary>
        public override string ContentType
        {
            // This token must match the "DockToolStrip" case in DockToolstripRowArea.ReadXml, or
            // reading the row throws ArgumentException.
            get { return "DockToolStrip"; }
        }

        /// <summary>
        /// Gets or sets a string that represents the TypeId of the toolarea
        /// </summary>
        public string ToolbarTypeId
        {
            get { return m_ToolbarTypeId; }
            private set { m_ToolbarTypeId = value; }
        }

        /// <summary>
        /// Gets or sets the offset of the toolarea inside a <see cref="DockToolStrip"/>.
        /// </summary>
        public int Offset
        {
            get { return m_Offset; }
            private set { m_Offset = value; }
        }

        /// <summary>
        /// Overrides the abstract property <see cref="Content.XmlElementName"/>.
        /// </summary>
        public override string XmlElementName
        {
            get { return "content"; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the offset and the toolbar type id from the attributes of the current element.
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // Convert.ToInt32 turns a missing offset attribute (null) into 0 rather than throwing,
            // so a toolbar without an offset is placed at the start of its row.
            Offset = Convert.ToInt32(reader.GetAttribute(XmlAttributeOffset), CultureInfo.InvariantCulture);
            // The type id is taken as written; a missing attribute leaves it null, and nothing
            // here checks it against known toolbar parts.
            ToolbarTypeId = reader.GetAttribute(XmlAttributeToolbarTypeId);
        }

        /// <summary>
        /// Override the abstract method <see cref="Content.ReadXml"/> which is required by the interface <see cref="IXmlSerializable"/>.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
        {
            // Attributes must be read before ReadStartElement, because afterwards the reader sits
            // past the element and GetAttribute no longer sees them.
            this.ReadXmlAttributes(reader);

            // IsEmptyElement has to be captured before ReadStartElement moves the reader; a
            // self-closing element has no end tag, and calling ReadEndElement on it would consume
            // the parent's end tag.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(this.XmlElementName);

            if (!isEmpty)
            {
                // Any child elements are not skipped, so the content element is expected to be
                // empty or contain only whitespace.
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Overrides the abstract method <see cref="Content.WriteXmlAttributes"/> which is required from the 
        /// <see cref="IXmlSerializable"/> interface.
        /// This method writes the member variables to the given <see cref="XmlWriter"/> containing all informations 
        /// about the attributes that are serialized.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> object this method writes the member varaibles oif this
        /// class to as XMlAttributes.</param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // Invariant culture keeps the written number parseable by the invariant read in
            // ReadXmlAttributes on any machine locale.
            writer.WriteAttributeString(XmlAttributeOffset, Offset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(XmlAttributeToolbarTypeId, ToolbarTypeId);
        }

        #endregion
    }
}
