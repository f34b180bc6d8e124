using System;
using System.ComponentModel;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class is the serializable model for a dockwindow.
    /// </summary>
    public class DockWindowArea : WindowArea
    {
        #region Private member

        private DockState m_DockState;

        private const string XmlAttributeDockState = "dockState";

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new object of type <see cref="DockWindowArea"/> for deserialization/binding.
        /// </summary>
        /// <param name="reader"></param>
        public DockWindowArea(XmlReader reader)
        {
            this.ReadXml(reader);
        }


        /// <summary>
        /// Creates a new object of type <see cref="DockWindowArea"/>. The model it represents is the 
        /// <see cref="DockState"/> of a <see cref="DockWindow"/>. It also provides an entry for serializing <see cref="PaneArea"/>s 
        /// which it exposes with <see cref="WindowArea.NestedPaneAreas"/>.
        /// </summary>
        /// <param name="dockWindow">The <see cref="DockWindow"/> instance this class represents.</param>
        /// <param name="zOrderIndex">The z-order of the window, this class represents.</param>
        /// <param name="name">The suffix of this class's content type.</param>
        public DockWindowArea(DockWindow dockWindow, int zOrderIndex, string name) :
            base(dockWindow, zOrderIndex, name)
        {
            // The base constructor has already dereferenced the window, so a null argument fails
            // there before this check runs.
            if (dockWindow == null)
            {
                throw new ArgumentNullException("The area needs a valid DockWindow reference.");
            }
            m_DockState = dockWindow.DockState;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overrides the <see cref="Area.ContentType"/> property.
        /// </summary>
        public override string ContentType
        {
            get { return "DockWindow"; }
        }

        /// <summary>
        /// Gets the <see cref="DockState"/> of the <see cref="DockWindow.DockState"/> property of the window.
        /// </summary>
        public DockState DockState
        {
            get { return m_DockState; }
        }

        /// <summary>
        /// Overrides the <see cref="Content.XmlElementName"/> property.
        /// </summary>
        public override string XmlElementName
        {
            get { return "area"; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Overrides the method <see cref="Content.ReadXmlAttributes"/>
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            EnumConverter converter = new EnumConverter(typeof(DockState));
            // ConvertFromInvariantString throws if dockState is missing or does not name a
            // DockState member.
            m_DockState = (DockState)converter.ConvertFromInvariantString(reader.GetAttribute(XmlAttributeDockState));
        }

        /// <summary>
        /// Overrides the method <see cref="Content.WriteXmlAttributes"/>.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // The member name, for example "DockLeft", is written so that it round-trips through
            // the EnumConverter above.
            writer.WriteAttributeString(XmlAttributeDockState, m_DockState.ToString());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overrides the <see cref="Object.ToString"/> method.
        /// </summary>
        /// <returns>The name and the z-order index of this object.</returns>
        public override string ToString()
        {
            return String.Format("{0} [{1}]", Name, ZOrderIndex.ToString());
        }

        #endregion
    }
}
