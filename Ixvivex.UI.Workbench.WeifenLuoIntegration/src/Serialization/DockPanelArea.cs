/*
 * Captures the layout of a WeifenLuo DockPanel as a serializable area: its four dock portions,
 * plus one child area for each docked window that has panes and one for each floating window. It
 * can be built from a live DockPanel, reading the portions and giving each window a derived name,
 * or from XML, where ReadXml restores the portions from attributes and the windows from nested
 * "area" elements. Contents yields the docked-window areas first and then the floating ones.
 * Portions are written and parsed with the invariant culture, so a saved layout reads back the
 * same in any locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Ixvivex.Core.Runtime;
using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization {
    /// <summary>
    /// Represents the layout of a dock panel with its docked and floating windows.
    /// </summary>
    internal class DockPanelArea : Area {
        /// <summary>
        /// The dock container areas
        /// </summary>
        private ICollection<DockWindowArea> m_DockWindowAreas;
        /// <summary>
        /// Float dock areas
        /// </summary>
        private ICollection<FloatWindowArea> m_FloatWindowAreas;
        /// <summary>
        /// The top portion of the panel
        /// </summary>
        private double m_DockTopPortion;
        /// <summary>
        /// The left portion of the panel
        /// </summary>
        private double m_DockLeftPortion;
        /// <summary>
        /// The bottom portion of the panel (for "Fill" case)
        /// </summary>
        private double m_DockBottomPortion;
        /// <summary>
        /// The right portion of the panel (for "Fill" case)
        /// </summary>
        private double m_DockRightPortion;

        /// <summary>
        /// These attribute names are shared by ReadXmlAttributes and WriteXmlAttributes, so
        /// renaming one changes the stored format; an older file would then lack the attribute and
        /// read it as 0.
        /// </summary>
        private const string XmlAttributeTopProportion = "dockTopProportion";
        private const string XmlAttributeLeftProportion = "dockLeftProportion";
        private const string XmlAttributeBottomProportion = "dockBottomProportion";
        private const string XmlAttributeRightProportion = "dockRightProportion";

        /// <summary>
        /// Creates the area from the given dock panel
        /// </summary>
        public DockPanelArea( DockPanel dockPanel ) : base("MainViewDock") {
            // The panel's portion values are copied as they are, with no range check.
            DockTopPortion = dockPanel.DockTopPortion;
            DockLeftPortion = dockPanel.DockLeftPortion;
            DockBottomPortion = dockPanel.DockBottomPortion;
            DockRightPortion = dockPanel.DockRightPortion;

            foreach(DockWindow dockWindow in dockPanel.DockWindows) {
                // ignore DockWindows with no contents
                if(dockWindow.NestedPanes.Count == 0) {
                    // A dock window with no nested panes gets no area, so an empty side of the
                    // panel is not saved.
                    continue;
                }
                // The window's own Name wins; otherwise a name is built from the panel name and
                // dock state, e.g. panel "Dock" with an unnamed DockLeft window gives "Dock.Left".
                string name = GetQualifiedWindowName(dockWindow);
                // The window's index among the panel's child controls is stored with the area,
                // keeping its position within the panel's controls.
                DockWindowAreas.Add(new DockWindowArea(dockWindow, dockPanel.Controls.IndexOf(dockWindow), name));
            }
            foreach(FloatWindow floatWindow in dockPanel.FloatWindows) {
                // The position in FloatWindows serves both as the name suffix and as the index
                // stored in the area.
                int index = dockPanel.FloatWindows.IndexOf(floatWindow);
                string name = GetQualifiedWindowName(floatWindow, index);
                FloatWindowAreas.Add(new FloatWindowArea(floatWindow, index, name));
            }
        }

        /// <summary>
        /// Deserializing Ctor
        /// </summary>
        /// <param name="reader"></param>
        public DockPanelArea(XmlReader reader) {
            // Everything, including the portions and child areas, comes from the reader; nothing
            // is taken from a live panel.
            ReadXml(reader);
        }
        #region Overrides of Area

        /// <summary>
        /// Returns the content type of the area.
        /// </summary>
        public override string ContentType {
            get {
                return "DockPanel";
            }
        }

        /// <summary>
        /// the contents of the entire page
        /// </summary>
        public override IEnumerable<Content> Contents {
            get {
                // An iterator, so the two collections are walked again on each enumeration and
                // changes between enumerations are seen.
                foreach(var DockWindowArea in DockWindowAreas) {
                    yield return DockWindowArea;
                }
                foreach(var floatWindowArea in FloatWindowAreas) {
                    yield return floatWindowArea;
                }
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// The dock container areas
        /// </summary>
        internal ICollection<DockWindowArea> DockWindowAreas {
            get {
                // Created on first access, so both constructors can Add without setting up the
                // list, and callers never get null.
                if(m_DockWindowAreas == null) {
                    m_DockWindowAreas = new List<DockWindowArea>();
                }
                return m_DockWindowAreas;
            }
        }

        /// <summary>
        /// Float dock areas
        /// </summary>
        internal ICollection<FloatWindowArea> FloatWindowAreas {
            get {
                if(m_FloatWindowAreas == null) {
                    m_FloatWindowAreas = new List<FloatWindowArea>();
                }
                return m_FloatWindowAreas;
            }
        }

        /// <summary>
        /// The top portion of the panel
        /// </summary>
        public double DockTopPortion {
            get {
                return m_DockTopPortion;
            }
            private set {
                m_DockTopPortion = value;
            }
        }

        /// <summary>
        /// The left portion of the panel
        /// </summary>
        public double DockLeftPortion {
            get {
                return m_DockLeftPortion;
            }
            private set {
                m_DockLeftPortion = value;
            }
        }
        /// <summary>
        /// The bottom portion of the panel (for "Fill" case)
        /// </summary>
        public double DockBottomPortion {
            get {
                return m_DockBottomPortion;
            }
            private set {
                m_DockBottomPortion = value;
            }
        }
        /// <summary>
        /// The right portion of the panel (for "Fill" case)
        /// </summary>
        public double DockRightPortion {
            get {
                return m_DockRightPortion;
            }
            private set {
                m_DockRightPortion = value;
            }
        }
        #endregion

        private string GetQualifiedWindowName(DockWindow dockWindow) {
            if(!string.IsNullOrEmpty(dockWindow.Name)) {
                return dockWindow.Name;
            }
            // Falls back to "<panel name>.<dock state>" when the window has no name of its own.
            return GetQualifiedWindowName(dockWindow, dockWindow.DockPanel.Name);
        }

        private string GetQualifiedWindowName(FloatWindow floatWindow, int zOrderIndex) {
            if(!string.IsNullOrEmpty(floatWindow.Name)) {
                return floatWindow.Name;
            }
            // The z-order index is appended with the invariant culture, e.g. unnamed float window
            // 2 on panel "Dock" gives "Dock.Float2".
            return GetQualifiedWindowName(floatWindow, floatWindow.DockPanel.Name) + zOrderIndex.ToString(CultureInfo.InvariantCulture);
        }

        private string GetQualifiedWindowName(INestedPanesContainer window, string parentName) {
            // Joins the parent name and the short state name with a dot, e.g. "Dock" and
            // DockState.DockBottom give "Dock.Bottom".
            return string.Format("{0}.{1}", parentName, ChopDockState(window.DockState));
        }

        private string ChopDockState(DockState dockState) {
            // Only the six listed states get a short name; any other state becomes "Unknown", so
            // two unnamed windows in such states on one panel get the same name.
            switch(dockState) {
                case DockState.Document:
                    return "Document";
                case DockState.DockTop:
                    return "Top";
                case DockState.DockLeft:
                    return "Left";
                case DockState.DockBottom:
                    return "Bottom";
                case DockState.DockRight:
                    return "Right";
                case DockState.Float:
                    return "Float";
                default:
                    return "Unknown";
            }
        }

        #region Implementation of IXmlSerializable

        /// <summary>
        /// This method reads the elements contained within an area and resurrects the
        /// area.
        /// </summary>
        /// <param name="reader">The reader to read the element from</param>
        public override void ReadXml(XmlReader reader) {
            // MoveToContent skips whitespace and declarations, so the attributes below are read
            // from the area element itself.
            reader.MoveToContent();
            ReadXmlAttributes(reader);
            // Checked before ReadStartElement moves the reader past the element; a self-closing
            // element has no children and no end tag to read.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(XmlElementName);
            if(!isEmpty) {
                // The loop moves forward only because each child constructor reads past its own
                // "area" element; otherwise it would meet the same element again.
                while(reader.IsStartElement("area")) {
                    string type = reader.GetAttribute("type");
                    if(type == "DockWindow") {
                        DockWindowArea area = new DockWindowArea(reader);
                        DockWindowAreas.Add(area);
                    } else if(type == "FloatWindow") {
                        FloatWindowArea area = new FloatWindowArea(reader);
                        FloatWindowAreas.Add(area);
                    } else {
                        // Any other child type stops loading with PlatformConfigurationException;
                        // areas added before it stay in the collections.
                        throw new PlatformConfigurationException(string.Format("Area type '{0}' is not supported. A DockPanel area can only contain areas of type 'DockWindow' and 'FloatWindow'!",type));
                    }
                }
                reader.ReadEndElement();
            }
        }

        protected override void ReadXmlAttributes(XmlReader reader) {
            base.ReadXmlAttributes(reader);
            DockTopPortion = Convert.ToDouble(reader.GetAttribute(XmlAttributeTopProportion), CultureInfo.InvariantCulture);
            DockLeftPortion = Convert.ToDouble(reader.GetAttribute(XmlAttributeLeftProportion), CultureInfo.InvariantCulture);
            DockBottomPortion = Convert.ToDouble(reader.GetAttribute(XmlAttributeBottomProportion), CultureInfo.InvariantCulture);
            DockRightPortion = Convert.ToDouble(reader.GetAttribute(XmlAttributeRightProportion), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With the invariant culture, 0.25 is written as "0.25" and never as "0,25", matching the
        /// invariant parse in ReadXmlAttributes.
        /// </summary>
        protected override void WriteXmlAttributes(XmlWriter writer) {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(XmlAttributeTopProportion, DockTopPortion.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(XmlAttributeLeftProportion, DockLeftPortion.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(XmlAttributeBottomProportion, DockBottomPortion.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(XmlAttributeRightProportion, DockRightPortion.ToString(CultureInfo.InvariantCulture));
        }
        #endregion
    }
}
