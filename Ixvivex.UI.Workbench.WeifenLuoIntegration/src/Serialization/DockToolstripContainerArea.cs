using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class is the serializable model for a toolstrippanel.
    /// </summary>
    internal class DockToolstripContainerArea : Area
    {
        #region Private Members

        private DockStyle m_Alignment;
        private ICollection<DockToolstripRowArea> m_RowAreas;

        private const string XmlAttributeAlignment = "alignment";


        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new object of type <see cref="DockToolstripContainerArea"/> for toolstrippanel serialization / deserialization. 
        /// This constructor reads the given XML and overrides the memeber properites.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> reading form somewhere in the file system 
        /// </param>
        internal DockToolstripContainerArea(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        /// <summary>
        /// Creates a new object of type <see cref="DockToolstripContainerArea"/> for toolstrippanel serialization. 
        /// Each row of the given panel becomes a <see cref="DockToolstripRowArea"/>.
        /// </summary>
        /// <param name="toolStripPanel"></param>
        internal DockToolstripContainerArea(ToolStripPanel toolStripPanel)
        {
            // The panel may be renamed here as a side effect, because the name written by the base
            // serializer is what identifies the panel on restore.
            this.ApplyQualifiedName(toolStripPanel);
            this.Alignment = toolStripPanel.Dock;

            // Rows are numbered by their position in Rows, so the saved index matches the order in
            // which rows are rebuilt.
            for (int i = 0; i < toolStripPanel.Rows.Length; i++)
            {
                DockToolstripRowArea area = new DockToolstripRowArea(toolStripPanel.Rows[i], i);
                this.RowAreas.Add(area);
            }
        }

        #endregion

        #region Properties

        public override string ContentType
        {
            get { return "ToolStripPanel"; }
        }

        /// <summary>
        /// Gets or sets the dock alignment of the toolstrip panel.
        /// </summary>
        public DockStyle Alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        /// <summary>
        /// Gets a collection of individual <see cref="DockToolstripRowArea"/>s.
        /// </summary>
        internal ICollection<DockToolstripRowArea> RowAreas
        {
            get
            {
                if (m_RowAreas == null)
                {
                    m_RowAreas = new List<DockToolstripRowArea>();
                }

                return m_RowAreas;
            }
            private set { m_RowAreas = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overrides the <see cref="Area.Contents"/> property.
        /// </summary>
        public override IEnumerable<Content> Contents
        {
            get
            {
                foreach (DockToolstripRowArea row in RowAreas)
                {
                    yield return row;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Applies a name to the <see cref="ToolStripPanel.Name"/> property if it has none. The name of the parent 
        /// becomes the prefix, the dock style the suffix of the new name.
        /// </summary>
        /// <returns>Returns the name of the panel.</returns>
        private string ApplyQualifiedName(ToolStripPanel toolStripPanel)
        {
            if (String.IsNullOrEmpty(toolStripPanel.Name))
            {
                // For example, a panel docked Top on a parent named "MainForm" becomes
                // "MainForm.Top"; this assumes the panel has a parent, or it throws
                // NullReferenceException.
                toolStripPanel.Name = String.Format("{0}.{1}", toolStripPanel.Parent.Name, toolStripPanel.Dock.ToString());
            }

            return toolStripPanel.Name;
        }

        /// <summary>
        /// Implementation of method <see cref="Content.ReadXmlAttributes"/>.
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            EnumConverter converter = new EnumConverter(typeof(DockStyle));
            // ConvertFromInvariantString throws if the alignment attribute is missing or does not
            // name a DockStyle member.
            m_Alignment = (DockStyle)converter.ConvertFromInvariantString(reader.GetAttribute(XmlAttributeAlignment));
        }

        /// <summary>
        /// Implementation of method <see cref="Content.ReadXml"/>.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXmlAttributes(reader);

            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(this.XmlElementName);

            // An empty element has no children and no end tag to read.
            if (!isEmpty)
            {
                // Children are matched by this area's own element name; only their "type"
                // attribute says which kind of area they are.
                while (reader.IsStartElement(this.XmlElementName))
                {
                    string type = reader.GetAttribute("type");

                    switch (type)
                    {
                        case "ToolStripPanelRow":
                            DockToolstripRowArea toolstripRowArea = new DockToolstripRowArea(reader);
                            RowAreas.Add(toolstripRowArea);
                            break;
                        default:
                            // An unknown child type stops the whole read instead of skipping the
                            // element, so one foreign entry makes the layout unreadable.
                            throw new ArgumentException(String.Format("The given area type ('{0}') can not be placed inside this type of area.", type));
                    }
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Overrides the <see cref="Content.WriteXmlAttributes"/>. Only called inside this class.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // encode base attributes first
            base.WriteXmlAttributes(writer);

            // DockStyle.ToString writes the member name, for example "Top", which EnumConverter
            // reads back in ReadXmlAttributes.
            writer.WriteAttributeString(XmlAttributeAlignment, m_Alignment.ToString());
        }

        #endregion
    }
}
