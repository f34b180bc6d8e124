using System;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// This class represents the serializable model for the <see cref="ViewDockContent"/> class.
    /// </summary>
    internal class ViewContent : Content
    {
        #region Private Members

        private string m_PartTypeId;
        private double m_AutoHidePortion;
        private bool m_IsFloat;

        private const string XmlAttributeIndex = "index";
        private const string XmlAttributePartTypeId = "partType";
        private const string XmlAttributeAutoHidePortion = "autoHidePortion";
        private const string XmlAttributeIsFloat = "isFloat";

        #endregion
        #region Constructors

        /// <summary>
        /// Creates a new object of type <see cref="ViewContent"/> for the deserialization / binding framework.
        /// </summary>
        /// <param name="reader"></param>
        internal ViewContent(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        /// <summary>
        /// Creates a new object of type <see cref="ViewContent"/> for the given <see cref="ViewDockContent"/>.
        /// </summary>
        internal ViewContent(ViewDockContent content)
        {
            // The view is identified by the type id of its part; views of the same part type
            // cannot be told apart.
            m_PartTypeId = content.ViewPart.TypeId;
            m_AutoHidePortion = content.AutoHidePortion;
            m_IsFloat = content.IsFloat;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Overrides the abstract property <see cref="Content.ContentType"/>. (read-only)
        /// </summary>
        public override string ContentType
        {
            get { return "ViewDockContent"; }
        }

        /// <summary>
        /// Gets or sets a string that represents the TypeId of the content inside the view.
        /// </summary>
        public string PartTypeId
        {
            get { return m_PartTypeId; }
            private set { m_PartTypeId = value; }
        }

        /// <summary>
        /// Gets or sets the hiding weight of the view. The value ranges between >0 and &lt;1.
        /// </summary>
        public double AutoHidePortion
        {
            get { return m_AutoHidePortion; }
            private set
            {
                // Both 0 and 1 are rejected, so a missing attribute (read as 0) throws while the
                // layout is being read.
                if (value <= 0d || value >= 1d)
                {
                    throw new ArgumentException("AutohidePortion value has to be between 0 and 1.");
                }

                m_AutoHidePortion = value;
            }
        }

        /// <summary>
        /// Gets whether the view is floating or is not.
        /// </summary>
        public bool IsFloat
        {
            get { return m_IsFloat; }
            private set { m_IsFloat = value; }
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
        /// Reads the part type id, the auto hide portion and the float state from the attributes of the current element.
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // This class does not call base.ReadXmlAttributes, so attributes the base writes in
            // WriteXmlAttributes are not read back here.
            PartTypeId = reader.GetAttribute(XmlAttributePartTypeId);
            // The setter validates this value, so a portion outside the open interval (0, 1) in
            // the file stops deserialization.
            AutoHidePortion = Convert.ToDouble(reader.GetAttribute(XmlAttributeAutoHidePortion), CultureInfo.InvariantCulture);
            // Convert.ToBoolean accepts "True" or "False" case-insensitively, and null gives
            // false.
            IsFloat = Convert.ToBoolean(reader.GetAttribute(XmlAttributeIsFloat), CultureInfo.InvariantCulture);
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

            writer.WriteAttributeString(XmlAttributePartTypeId, PartTypeId);
            writer.WriteAttributeString(XmlAttributeAutoHidePortion, AutoHidePortion.ToString(CultureInfo.InvariantCulture));
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
            writer.WriteAttributeString(XmlAttributeIsFloat, IsFloat.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Override the abstract method <see cref="Content.ReadXml"/> which is required by the interface <see cref="IXmlSerializable"/>.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXmlAttributes(reader);

            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(XmlElementName);

            // An empty element has no end tag, so ReadEndElement is skipped.
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Overrides the <see cref="ToString"/> method.
        /// </summary>
        /// <returns>A string representation of the object.</returns>
        public override string ToString()
        {
            return String.Format("{0} ({1})", "Type", PartTypeId);
        }

        #endregion

    }
}
