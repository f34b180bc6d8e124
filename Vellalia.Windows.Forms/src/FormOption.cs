using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Class for the form settings in the gui.
    /// </summary>
    public class FormOption : IXmlSerializable
    {
        #region Private fields
 
        /// <summary>
        /// Holds the normal, non-maximized window bounds together with the state, keyed by the
        /// form's type name.
        /// </summary>
        private string m_ControlName;
        private FormWindowState m_FormWindowState;
        private Size m_Size;
        private Point m_Location;

        #endregion
      
        #region Contructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FormOption()
        {
        }

        /// <summary>
        /// Initializes a new instance from the current state of the given form.
        /// </summary>
        /// <param name="form">The form whose settings are taken.</param>
        public FormOption(Form form)
        {
            // The full type name is the key, so all instances of one form type share a single
            // saved entry.
            m_ControlName = form.GetType().FullName;
            m_FormWindowState = form.WindowState;
            // When minimized or maximized, RestoreBounds holds the normal bounds. Storing those
            // lets a restored maximized form still return to its earlier size.
            if (m_FormWindowState != FormWindowState.Normal)
            {
                m_Size = form.RestoreBounds.Size;
                m_Location = form.RestoreBounds.Location;
                return;
            }

            m_Size = form.Size;
            m_Location = form.Location;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the control name.
        /// </summary>
        /// <value>The name of the control.</value>
        public string ControlName
        {
            get
            {
                return m_ControlName;
            }
            set
            {
                m_ControlName = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the form window.
        /// </summary>
        /// <value>The state of the form window.</value>
        public FormWindowState FormWindowState
        {
            get
            {
                return m_FormWindowState;
            }
            set
            {
                m_FormWindowState = value;
            }
        }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public Size Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public Point Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }
       
        #endregion

        #region Interface implementation

        #region IXmlSerializable Members

        /// <summary>
        /// Gets a schema for this class.
        /// </summary>
        /// <returns>An <see cref="XmlSchema"/></returns>
        /// <exception cref="Exception">Not implemented.</exception>
        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reads an XML.
        /// </summary>
        /// <param name="reader">Source <see cref="XmlReader"/>.</param>
        public void ReadXml(XmlReader reader)
        {
            // read start of form element
            reader.ReadStartElement("FormOption");
            // The outer FormOption element is the wrapper written by the serializer. MoveToContent
            // then lands on the inner FormSetting element that WriteXml wrote, and the attributes
            // are read from it.
            reader.MoveToContent();

            // A missing attribute makes int.Parse throw. Numbers are written and parsed with the
            // current culture.
            int x = int.Parse(reader.GetAttribute("LocationX"));
            int y = int.Parse(reader.GetAttribute("LocationY"));

            m_Location = new Point(x, y);

            x = int.Parse(reader.GetAttribute("SizeWidth"));
            y = int.Parse(reader.GetAttribute("SizeHeight"));

            m_Size = new Size(x, y);

            ControlName = reader.GetAttribute("ControlName");
            // The window state is stored as its integer value: Normal 0, Minimized 1, Maximized 2.
            FormWindowState = (FormWindowState)int.Parse(reader.GetAttribute("FormWindowState"));

            // WriteXml writes the inner element without content, so it is normally empty and one
            // read consumes it.
            if (reader.IsEmptyElement)
            {
                // read content like text
                reader.ReadStartElement();
            }
            else
            {
                reader.ReadStartElement();
                reader.ReadEndElement();
            }

            // Closes the outer wrapper element opened at the start.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">Destination <see cref="XmlWriter"/>.</param>
        public void WriteXml(XmlWriter writer)
        {
            // The attributes go on an inner element inside the serializer's wrapper; ReadXml
            // relies on exactly this nesting.
            writer.WriteStartElement("FormSetting");

            writer.WriteAttributeString("LocationX", Location.X.ToString());
            writer.WriteAttributeString("LocationY", Location.Y.ToString());
            writer.WriteAttributeString("SizeWidth", Size.Width.ToString());
            writer.WriteAttributeString("SizeHeight", Size.Height.ToString());
            writer.WriteAttributeString("ControlName", ControlName);
            writer.WriteAttributeString("FormWindowState", ((int)FormWindowState).ToString());

            writer.WriteEndElement();
        }

        #endregion

        #endregion
    }
}
