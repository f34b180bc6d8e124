/*
 * Describes a dock panel page as an area: one DockPanelArea for the page's dock space, plus one
 * DockToolstripContainerArea for each toolbar container. It is built from a live page or read back
 * from XML, and Contents lists the dock panel area before the toolbar areas.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Ixvivex.Core.Runtime;
using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization {
    internal class DockPanelPageArea : Area {
        /// <summary>
        /// The one and only dock panel containing the page's content
        /// </summary>
        private DockPanelArea m_DockPanelArea;
        /// <summary>
        /// Areas
        /// </summary>
        private ICollection<DockToolstripContainerArea> m_DockToolbaAreas;

        public DockPanelPageArea( DockPanelPage page ) {
            // ApplyQualifiedName writes "Page" into the live page's Name when it is empty, so the
            // page keeps that name afterwards.
            Name = ApplyQualifiedName(page, "Page");
            DockPanelArea = new DockPanelArea(page.DockSpace);
            // Toolbar areas are added in the enumeration order of the ToolbarContainers values.
            foreach(ToolStripPanel panel in page.ToolbarContainers.Values) {
                DockToolbarAreas.Add(new DockToolstripContainerArea(panel));
            }
        }

        public DockPanelPageArea( XmlReader reader ) {
            // Both the dock panel area and the toolbar areas come from the reader.
            ReadXml(reader);
        }
        #region Overrides of Area

        /// <summary>
        /// Returns the content type of the area.
        /// </summary>
        public override string ContentType {
            get {
                return "DockPanelPage";
            }
        }

        internal DockPanelArea DockPanelArea {
            get {
                return m_DockPanelArea;
            }
            private set {
                m_DockPanelArea = value;
            }
        }

        public ICollection<DockToolstripContainerArea> DockToolbarAreas {
            get {
                if(m_DockToolbaAreas == null) {
                    m_DockToolbaAreas = new List<DockToolstripContainerArea>();
                }
                return m_DockToolbaAreas;
            }
            set {
                m_DockToolbaAreas = value;
            }
        }

        /// <summary>
        /// the contents of the entire page
        /// </summary>
        public override IEnumerable<Content> Contents {
            get {
                var contents = new List<Content>();
                // Each call builds a new list, so changing it has no effect on the area.
                contents.Add(DockPanelArea);
                foreach(var dockToolbarArea in DockToolbarAreas) {
                    contents.Add(dockToolbarArea);
                }
                return contents;
            }
        }
        #endregion

        private string ApplyQualifiedName(Control control, string defaultName) {
            if(string.IsNullOrEmpty(control.Name)) {
                // A side effect on the control: an unnamed control is renamed to the default, not
                // just reported under it.
                control.Name = defaultName;
            }
            return control.Name;
        }

        #region Implementation of IXmlSerializable

        /// <summary>
        /// This method reads the elements contained within an area and resurrects the
        /// area.
        /// </summary>
        /// <param name="reader">The reader to read the element from</param>
        public override void ReadXml( XmlReader reader ) {
            reader.MoveToContent();
            ReadXmlAttributes(reader);

            // A second "DockPanel" child replaces the first, while "ToolStripPanel" children add
            // up in DockToolbarAreas.
            reader.ReadStartElement(XmlElementName);
            while(reader.IsStartElement("area")) {
                string type = reader.GetAttribute("type");
                if(type == "DockPanel") {
                    DockPanelArea area = new DockPanelArea(reader);
                    DockPanelArea = area;
                } else if(type == "ToolStripPanel") {
                    var area = new DockToolstripContainerArea(reader);
                    DockToolbarAreas.Add(area);
                } else {
                    // Any other child type stops reading with ArgumentException, leaving the
                    // reader inside the element.
                    throw new ArgumentException(string.Format("The given area type ('{0}') can not be placed inside this type of area.",type));
                }
            }
            reader.ReadEndElement();
        }
        #endregion
    }
}
