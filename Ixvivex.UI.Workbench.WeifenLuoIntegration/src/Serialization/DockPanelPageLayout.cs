/*
 * Wraps one DockPanelPageArea in a "pageLayout" element so that a page's layout can be saved and
 * restored through IXmlSerializable. TopLevelContents exposes that single page area as the only
 * top-level content.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization {
    /// <summary>
    /// Represents the serializable layout of a dock panel page
    /// </summary>
    internal class DockPanelPageLayout : IPageLayout, IXmlSerializable {
        private DockPanelPageArea m_DockPanelPageArea;
        /// <summary>
        /// The name of the element that begins this type
        /// </summary>
        internal const string XmlElementName = "pageLayout";

        public DockPanelPageLayout( DockPanelPage page ) {
            DockPanelPageArea = new DockPanelPageArea(page);
        }

        public DockPanelPageLayout( XmlReader reader ) {
            ReadXml(reader);
        }

        #region Properties

        internal DockPanelPageArea DockPanelPageArea {
            get {
                if(m_DockPanelPageArea == null) {
                    // Throws until a page area is assigned; each constructor assigns one, so the
                    // throw only matters if it is later set to null.
                    throw new InvalidOperationException("This has to be set before used.");
                }
                return m_DockPanelPageArea;
            }
            set {
                m_DockPanelPageArea = value;
            }
        }
        #endregion

        #region Implementation of IPageLayout
        /// <summary>
        /// Gets the top level areas of the page
        /// </summary>
        public ICollection<Content> TopLevelContents {
            get {
                // Each call returns a new one-element list, so adding to it does not change the
                // layout.
                return new List<Content>(new Area[]{DockPanelPageArea});
            }
        }
        #endregion
        #region Implementation of IXmlSerializable

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml( XmlReader reader ) {
            // The reader must be on the pageLayout start tag; exactly one page area is read
            // between the start and end tags.
            reader.ReadStartElement(XmlElementName);
            DockPanelPageArea layout = new DockPanelPageArea(reader);
            DockPanelPageArea = layout;
            reader.ReadEndElement();
        }

        public void WriteXml( XmlWriter writer ) {
           writer.WriteStartElement(XmlElementName);
            // The page area writes its own element inside the pageLayout wrapper, mirroring
            // ReadXml.
            DockPanelPageArea.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }
}
