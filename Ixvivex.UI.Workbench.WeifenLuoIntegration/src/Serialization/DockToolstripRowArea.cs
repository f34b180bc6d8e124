using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Utilities;
using System.Globalization;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class is the serializable model for a singe toolstrippanelrow in a <see cref="DockToolstripContainerArea"/>.
    /// </summary>
    internal class DockToolstripRowArea : Area
    {
        #region Private member

        private int m_Index;
        private ICollection<DockToolbarContent> m_ToolbarContents;

        private const string XmlAttributeName = "index";

        #endregion

        #region Constructor


        /// <summary>
        /// Creates a new object of type <see cref="DockToolstripRowArea"/> for binding serialization with the sesrializer.
        /// </summary>
        /// <param name="reader"></param>
        internal DockToolstripRowArea(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DockToolstripRowArea"/> class that represents a row in a <see cref="ToolStripPanel"/>.
        /// </summary>
        /// <param name="row">The Toolstrip Panel Row of a <see cref="ToolStripPanel"/> that is going to be memorized.</param>
        /// <param name="index">The index in the <see cref="ToolStripPanel.Rows"/> that this row has.</param>
        internal DockToolstripRowArea(ToolStripPanelRow row, int index)
        {
            m_Index = index;

            // iterate through all the toolstrips of the row
            foreach (object obj in row.Controls)
            {
                DockToolStrip toolstrip = obj as DockToolStrip;

                if (toolstrip == null)
                {
                    // Every control in the row must be a DockToolStrip; a single other control
                    // aborts serializing the whole panel.
                    throw new InvalidCastException("Controls in this ToolStripPanelRow must be DockToolStrips!");
                }

                // get the offset of the toolbar (has an influence on the visible position of the toolbar in the panel)
                int offset;

                // A horizontal row arranges toolbars left to right, so the position along the row
                // is Left; a vertical row uses Top.
                if (row.Orientation == Orientation.Horizontal)
                {
                    offset = toolstrip.Left;
                }
                else
                {
                    offset = toolstrip.Top;

                }
                // create a toolarea content for this toolstrip
                DockToolbarContent content = new DockToolbarContent(toolstrip, offset);
                ToolbarContents.Add(content);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the index of this row inside its <see cref="ToolStripPanel"/>.
        /// </summary>
        internal int Index
        {
            get { return m_Index; }
            private set { m_Index = value; }
        }

        /// <summary>
        /// Gets a collection of contents that are serializable to accomodate th toolbars inside a single 
        /// dockpanel for serialization.
        /// </summary>
        internal ICollection<DockToolbarContent> ToolbarContents
        {
            get
            {
                if (m_ToolbarContents == null)
                {
                    m_ToolbarContents = new List<DockToolbarContent>();
                }

                return m_ToolbarContents;
            }
        }

        /// <summary>
        /// Overrides the abstract <see cref="Area.Contents"/> property.
        /// </summary>
        public override IEnumerable<Content> Contents
        {
            get
            {
                foreach (DockToolbarContent tbc in ToolbarContents)
                {
                    yield return tbc;
                }
            }
        }


        /// <summary>
        /// Overrides the abstract <see cref="Content.ContentType"/> property.
        /// </summary>
        public override string ContentType
        {
            get { return "ToolStripPanelRow"; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Reads the base attributes and the index of the row from the current element.
        /// </summary>
        /// <param name="reader">Accesses the file foreach XmlAttribute and XmlElement.</param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            // The row index is read through XmlUtils, while the write side marks it as a required
            // attribute.
            Index = XmlUtils.ReadAttributeAsInt32(reader, XmlAttributeName);
        }

        /// <summary>
        /// Overrides <see cref="Area.ReadXml"/>. Deserializes the object from XMl.
        /// </summary>
        /// <param name="reader">The reader for the XMl file.</param>
        public override void ReadXml(XmlReader reader)
        {
            // MoveToContent skips whitespace and comments so that the attributes below are read
            // from the element itself.
            reader.MoveToContent();
            // read the attributes first
            this.ReadXmlAttributes(reader);

            // Unlike the other readers, this does not check IsEmptyElement; a self-closing row
            // element leaves ReadEndElement below to consume the parent's end tag.
            reader.ReadStartElement(this.XmlElementName);

            // read every content element of the type 'DockToolStrip'
            while (reader.IsStartElement("content"))
            {
                string type = reader.GetAttribute("type");

                switch (type)
                {
                    case "DockToolStrip":
                        DockToolbarContent content = new DockToolbarContent(reader);
                        ToolbarContents.Add(content);
                        break;
                    default:
                        throw new ArgumentException(String.Format("The given content type ('{0}') can not be placed inside this type of area.", type));
                }
            }

            // call the matched up read end element for the adequate start
            reader.ReadEndElement();
        }

        /// <summary>
        /// Overrides the <see cref="Content.WriteXmlAttributes"/>. Only called inside this class.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // encode base attributes first
            base.WriteXmlAttributes(writer);

            XmlUtils.WriteRequiredAttributeString(writer, XmlAttributeName, Index.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
