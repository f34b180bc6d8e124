using System;
using WeifenLuo.WinFormsUI.Docking;
using System.Collections.Generic;
using Ixvivex.Core.Utilities;
using System.Xml;
using System.Globalization;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This is the serializable model representation of a window that holds nested dock panes, 
    /// like the <see cref="FloatWindow"/> class.
    /// </summary>
    public abstract class WindowArea : Area
    {
        #region Private memebers

        private int m_ZOrderIndex;
        private ICollection<PaneArea> m_NestedPaneAreas;

        #endregion

        #region Constructor

        public WindowArea()
        {
        }

        /// <summary>
        /// Creates a new object of type <see cref="WindowArea"/>. 
        /// </summary>
        /// <param name="window">The <see cref="INestedPanesContainer"/> instance this class represents.</param>
        /// <param name="zOrderIndex">The z-order of the window, this class represents.</param>
        /// <param name="name">The suffix of this class's content type.</param>
        public WindowArea(INestedPanesContainer window, int zOrderIndex, string name) :
            base(name)
        {
            m_ZOrderIndex = zOrderIndex;

            // iterate through all dockpanes
            foreach (DockPane dockPane in window.NestedPanes)
            {
                // Only root panes, those without a PreviousPane, are added; each PaneArea collects
                // the panes nested behind it, so every pane is stored exactly once.
                if (dockPane.NestedDockingStatus.PreviousPane == null)
                {
                    NestedPaneAreas.Add(new PaneArea(dockPane));
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the z-order index of the window this class represents.
        /// </summary>
        public int ZOrderIndex
        {
            get { return m_ZOrderIndex; }
            set { m_ZOrderIndex = value; }
        }

        /// <summary>
        /// Overrides the abstract <see cref="Area.Contents"/>.
        /// </summary>
        public override IEnumerable<Content> Contents
        {
            get
            {
                foreach (PaneArea tbpa in NestedPaneAreas)
                {
                    yield return tbpa;
                }
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="PaneArea"/>s that are serializable to MVI.
        /// </summary>
        internal ICollection<PaneArea> NestedPaneAreas
        {
            get
            {
                if (m_NestedPaneAreas == null)
                {
                    m_NestedPaneAreas = new List<PaneArea>();
                }

                return m_NestedPaneAreas;
            }
        }

        #endregion
        #region Protected methods

        /// <summary>
        /// Thsi methods deserializes the class members from the disk.
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // read base attributes first
            base.ReadXmlAttributes(reader);
            // A missing zOrderIndex becomes 0, because Convert.ToInt32 returns 0 for null.
            m_ZOrderIndex = Convert.ToInt32(reader.GetAttribute("zOrderIndex"), CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// This method serializes the member variables to disk.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // encode base attributes first
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString("zOrderIndex", m_ZOrderIndex.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overrides the method <see cref="Area.ReadXml"/>.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXmlAttributes(reader);

            // No IsEmptyElement check is made, so a self-closing window element makes
            // ReadEndElement consume the parent's end tag.
            reader.ReadStartElement(XmlElementName);

            // Only "area" children are read as panes; any other child ends the loop, and
            // ReadEndElement then fails on it.
            while (reader.IsStartElement("area"))
            {
                PaneArea subArea = new PaneArea(reader);
                NestedPaneAreas.Add(subArea);
            }

            reader.ReadEndElement();
        }

        #endregion
    }
}
