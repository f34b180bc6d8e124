using System;
using WeifenLuo.WinFormsUI.Docking;
using System.Xml;
using Ixvivex.Core.Utilities;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class represents the serializable model of a  <see cref="DockPane"/> object.
    /// </summary>
    public class PaneArea : Area
    {
        #region Private members

        private ICollection<ViewContent> m_Views;
        private ICollection<PaneArea> m_NestedPaneAreas;
        private int m_Index;
        private string m_ActiveContentId;
        private DockState m_DockState;
        private DockAlignment m_Alignment;
        private double m_Proportion;
        private bool m_IsAutoHide;

        private const string XmlAttributeIndex = "index";
        private const string XmlAttributeActiveContentIndex = "activeContentId";
        private const string XmlAttributeProportion = "proportion";
        private const string XmlAttributeAlignment = "alignment";
        private const string XmlAttributeDockState = "dockState";
        private const string XmLAttributeIsAutoHide = "isAutoHide";

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="PaneArea"/> class by deserializing the data
        /// from a <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="reader">The reader that contains the serializee data.</param>
        public PaneArea(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PaneArea"/> class that represents a view content area 
        /// inside a <see cref="FloatWindow"/>. If the float window has dockpanes assigned as nested 
        /// floatdocked panes, these are initialized and serialized as well.
        /// </summary>
        /// <param name="pane"></param>
        public PaneArea(DockPane pane)
            : base(pane.Name)
        {
            // to get the correct index, we use the dockpanel container of the pane
            DockPanel panel = pane.DockPanel;

            // apply name
            this.Name = GetVerifiedName(pane);

            // save nested float docked panes
            foreach (DockPane floatPane in pane.DockPanel.Panes)
            {
                // Panes whose PreviousPane is this pane are stored as its children, so the nesting
                // is rebuilt from the tree and not from the flat pane list.
                if (floatPane.NestedDockingStatus.PreviousPane == pane)
                {
                    NestedPaneAreas.Add(new PaneArea(floatPane));
                }
            }

            // The index is the position in the dock panel's pane list, not within the window, so
            // it is only meaningful against the same panel.
            m_Index = panel.Panes.IndexOf(pane);

            // get active content in this pane
            m_ActiveContentId = String.Empty;

            // skip the content named "Dummy", which is no real view
            foreach (IDockContent content in pane.Contents)
            {
                ViewDockContent view = content as ViewDockContent;

                // Contents that are not ViewDockContent, and the one named "Dummy", are left out,
                // so a pane may be saved with no views.
                if (view != null && view.Name != "Dummy")
                {
                    Views.Add(new ViewContent(view));

                    // in tabbed view, only the active content is visible
                    if (pane.ActiveContent == content)
                    {
                        // The active content is recorded by part type id; if no listed view is
                        // active, the id stays empty.
                        m_ActiveContentId = view.ViewPart.TypeId;
                    }
                }
            }

            // get all required attributes
            m_DockState = pane.DockState;
            m_Alignment = pane.NestedDockingStatus.Alignment;
            m_Proportion = pane.NestedDockingStatus.Proportion;
            m_IsAutoHide = pane.IsAutoHide;
        }

        #endregion

        #region Properties

        public override string ContentType
        {
            get { return "DockPane"; }
        }

        /// <summary>
        /// Gets a collection of <see cref="ViewContent"/>s that are serializable to MVI
        /// </summary>        
        internal ICollection<ViewContent> Views
        {
            get
            {
                if (m_Views == null)
                {
                    m_Views = new List<ViewContent>();
                }

                return m_Views;
            }
        }

        /// <summary>
        /// Gest a cillection of serializable <see cref="PaneArea"/>s nested inside this pane for serialization.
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

        /// <summary>
        /// Overrides the abstract property <see cref="Area.Contents"/>.
        /// </summary>
        public override IEnumerable<Content> Contents
        {
            get
            {
                // return all the nested PaneAreas of this pane.
                foreach (PaneArea tbpa in NestedPaneAreas)
                {
                    yield return tbpa;
                }

                // return all the ViewContents of this pane.
                foreach (ViewContent va in Views)
                {
                    yield return va;
                }
            }
        }

        /// <summary>
        /// Gets an index that describes the position of the pane in the panes of its
        /// dockpanel.
        /// </summary>
        public int Index
        {
            get { return m_Index; }
        }

        /// <summary>
        /// Gets the active content in the <see cref="DockPane"/> the <see cref="PaneArea"/> object represents as the 
        /// type id of its view part.
        /// </summary>
        public string ActiveContentId
        {
            get { return m_ActiveContentId; }
        }

        /// <summary>
        /// Gets the <see cref="DockPane.DockState"/> value of the pane.
        /// </summary>
        public DockState DockState
        {
            get { return m_DockState; }
            set { m_DockState = value; }
        }

        /// <summary>
        /// Gets the alignment of the <see cref="DockPane"/> which is represented by this <see cref="PaneArea"/>.
        /// </summary>
        public DockAlignment Alignment
        {
            get { return m_Alignment; }
        }

        /// <summary>
        /// Gets the proportion of the <see cref="DockPane"/> which is represented by this <see cref="PaneArea"/>.
        /// </summary>
        public double Proportion
        {
            get { return m_Proportion; }
        }

        /// <summary>
        /// Gets or sets a value indicating, whether the <see cref="DockPane"/> this instance represents is set
        /// to auto hide mode.
        /// </summary>
        public bool IsAutoHide
        {
            get { return m_IsAutoHide; }
            set { m_IsAutoHide = value; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This method reads the proper name out of the given <see cref="DockPane"/>. If the 
        /// <see cref="DockPane.Name"/> property does not return any string, this property is
        /// assigned a string.
        /// </summary>
        /// <param name="pane">The dockpane whose name is verified.</param>
        /// <returns>The verified name of the dockpane.</returns>
        private string GetVerifiedName(DockPane pane)
        {
            string verifiedName = String.Empty;

            // a named pane is returned with its name in brackets
            if (!String.IsNullOrEmpty(pane.Name))
            {
                // A pane that already has a name gets it back in brackets, for example "(Main)",
                // and pane.Name itself is not changed.
                verifiedName += String.Format("({0})", pane.Name);
            }
            else
            {
                // the name is built from the previous pane and the alignment, or from the container
                DockPane tester = pane.NestedDockingStatus.PreviousPane;

                if (tester != null)
                {
                    // An unnamed pane takes the previous pane's name plus its alignment, for
                    // example "Left.Right", and the result is stored back into pane.Name.
                    verifiedName += tester.Name;
                    verifiedName += ".";
                    verifiedName += pane.NestedDockingStatus.Alignment;
                }
                else
                {
                    // The container is cast to Control with as; a container that is not a Control
                    // gives null and throws here.
                    verifiedName += (pane.NestedPanesContainer as Control).Name;
                }

                pane.Name = verifiedName;
            }

            return verifiedName;
        }

        /// <summary>
        /// Reads the base attributes and the attributes of the pane from the current element.
        /// </summary>
        /// <param name="reader">Accesses the file foreach XmlAttribute and XmlElement.</param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // deserialize the base attributes as well
            base.ReadXmlAttributes(reader);

            // now read the attributes of the pane
            m_Index = Convert.ToInt32(reader.GetAttribute(XmlAttributeIndex), CultureInfo.InvariantCulture);

            EnumConverter stateConverter = new EnumConverter(typeof(DockState));
            // ConvertFrom with a string uses the current culture, unlike the invariant conversions
            // used for the other attributes.
            m_DockState = (DockState)stateConverter.ConvertFrom(reader.GetAttribute(XmlAttributeDockState));

            EnumConverter alignmentConverter = new EnumConverter(typeof(DockAlignment));
            m_Alignment = (DockAlignment)alignmentConverter.ConvertFrom(reader.GetAttribute(XmlAttributeAlignment));
            m_Proportion = Convert.ToDouble(reader.GetAttribute(XmlAttributeProportion), CultureInfo.InvariantCulture);

            m_IsAutoHide = XmlUtils.ReadAttributeAsBoolean(reader, XmLAttributeIsAutoHide);

            // neested panes have no active panes
            m_ActiveContentId =  reader.GetAttribute(XmlAttributeActiveContentIndex);
        }

        /// <summary>
        /// Overrides the <see cref="Content.WriteXmlAttributes"/> method.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // encode base attributes first
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(XmlAttributeIndex, m_Index.ToString(CultureInfo.InvariantCulture));

            // A null id is written as "0", so a pane read back from the file carries "0" instead
            // of null.
            string activeContentIndex = m_ActiveContentId ?? "0";
            writer.WriteAttributeString(XmlAttributeActiveContentIndex, activeContentIndex);
            writer.WriteAttributeString(XmlAttributeDockState, DockState.ToString());
            writer.WriteAttributeString(XmlAttributeAlignment, m_Alignment.ToString());
            // The invariant culture keeps the decimal point, for example "0.25", independent of
            // the locale.
            writer.WriteAttributeString(XmlAttributeProportion, m_Proportion.ToString(CultureInfo.InvariantCulture));

            XmlUtils.WriteAttribute(writer, XmLAttributeIsAutoHide, IsAutoHide);
        }

        /// <summary>
        /// Overrides the <see cref="Area.ReadXml"/> method.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXmlAttributes(reader);

            // This must be read before ReadStartElement, which moves the reader off the element.
            bool isEmpty = reader.IsEmptyElement;

            reader.ReadStartElement(XmlElementName);

            // a pane can hold both nested panes and view contents
            while (!isEmpty && (reader.IsStartElement("area") || reader.IsStartElement("content")))
            {
                if (reader.IsStartElement("area"))
                {
                    PaneArea subArea = new PaneArea(reader);
                    NestedPaneAreas.Add(subArea);
                }
                else if (reader.IsStartElement("content"))
                {
                    ViewContent view = new ViewContent(reader);
                    Views.Add(view);
                }
                else
                {
                    // Because the loop condition admits only "area" and "content", this branch is
                    // never reached.
                    throw new PlatformConfigurationException(String.Format("Unknown area content configured."));
                }
            }

            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        #endregion
    }
}
