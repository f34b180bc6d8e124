using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class is the serializable model for a WeifenLuo FloatWindow.
    /// </summary>
    public class FloatWindowArea : WindowArea
    {
        #region Private member

        private Rectangle m_Bounds;

        #endregion

        #region Constructor

        public FloatWindowArea(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        /// <summary>
        /// Creates a new object of type <see cref="FloatWindowArea"/>. The actual Model it represents is only the client rectangle
        /// of a <see cref="FloatWindow"/>. It also provides an entry for serializing <see cref="PaneArea"/>s 
        /// which it exposes with <see cref="WindowArea.NestedPaneAreas"/>.
        /// </summary>
        /// <param name="floatWindow">The <see cref="FloatWindow"/> instance this class represents.</param>
        /// <param name="zOrderIndex">The z-order of the window, this class represents.</param>
        /// <param name="name">The suffix of this class's content type.</param>
        public FloatWindowArea(FloatWindow floatWindow, int zOrderIndex, string name) : 
            base(floatWindow, zOrderIndex, name)
        {
            // The base constructor already stores zOrderIndex, so assigning it again here leaves
            // the value unchanged.
            this.ZOrderIndex = zOrderIndex;
            // Bounds covers the whole float window in screen coordinates, not only its client
            // area.
            m_Bounds = floatWindow.Bounds;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="ContentType"/> of this area which is the string token "FloatWindow".
        /// </summary>
        public override string ContentType
        {
            get { return "FloatWindow"; }
        }

        /// <summary>
        /// Gets the <see cref="FloatWindow.Bounds"/> rectangle of the window this area represents.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_Bounds ; }
            private set { m_Bounds = value;}
        }

		public override string XmlElementName
		{
			get {return "area";}
		}

        #endregion

        #region Protected methods

        /// <summary>
        /// Overrides the abstract method <see cref="Content.ReadXmlAttributes"/>.
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            string rectString = reader.GetAttribute("bounds");
            RectangleConverter converter = new RectangleConverter();
            // RectangleConverter reads the invariant "x, y, width, height" form written below; a
            // missing attribute yields null, and the unboxing cast then throws.
            Bounds = (Rectangle)converter.ConvertFromInvariantString(rectString);
        }

        /// <summary>
        /// Overrides the abstract method <see cref="Content.WriteXmlAttributes"/>.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            RectangleConverter converter = new RectangleConverter();
            // For example, a window at 100,50 sized 400x300 is written as "100, 50, 400, 300".
            writer.WriteAttributeString("bounds", converter.ConvertToInvariantString(m_Bounds));
        }

        #endregion
    }
}
