/*
 * Holds the user-defined perspectives keyed by perspective id and reads and writes them as XML for
 * the framework's typed serialization. ReadXml expects a perspectiveSettings element containing an
 * optional userPerspectives element of perspective children, and builds each
 * PerspectiveConfiguration straight from the reader. WriteXml emits only the userPerspectives
 * element, leaving the surrounding root element to the caller.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Runtime.UndoRedo;
using System.Xml;

namespace Ixvivex.UI.Workbench.Internal
{
    [System.Xml.Serialization.XmlRoot("perspectiveSettings")]
    public class PerspectiveSettings : ITypedXmlSerializable, System.Xml.Serialization.IXmlSerializable, INotifyPropertyChanged
    {
        private const string XmlTypeName = "PerspectiveSettings";
        private const string ElementName = "perspectiveSettings";

        private const string XmlElementNameUserPerspectives = "userPerspectives";

        /// <summary>
        /// Keyed by PerspectiveConfiguration.Id; ReadXml adds to it without clearing existing
        /// entries.
        /// </summary>
        private readonly Dictionary<string, PerspectiveConfiguration> m_UserPerspectives = new Dictionary<string, PerspectiveConfiguration>();

        public Dictionary<string, PerspectiveConfiguration> UserPerspectives
        {
            get { return m_UserPerspectives; }
        }

        #region ITypedXmlSerializable Members

        string ITypedXmlSerializable.XmlSchemaNamespace
        {
            get { return "http://www.framework.example/release/0.3/schemas/Bundle.xsd"; }
        }

        string ITypedXmlSerializable.XmlTypeName
        {
            get { return XmlTypeName; }
        }

        string ITypedXmlSerializable.XmlElementName
        {
            get { return ElementName; }
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Handles both an empty root element and one with content. The only child accepted is
        /// userPerspectives; any other child element makes the final ReadEndElement throw.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Move past container
            reader.MoveToContent();

            // Return early if container is empty
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement(ElementName);
                return;
            }

            // Move to content
            reader.ReadStartElement(ElementName);

            if (reader.IsStartElement(XmlElementNameUserPerspectives))
            {
                // Return early if container is empty
                if (reader.IsEmptyElement)
                {
                    reader.ReadStartElement(XmlElementNameUserPerspectives);
                }
                else
                {
                    reader.ReadStartElement(XmlElementNameUserPerspectives);

                    // Relies on the PerspectiveConfiguration constructor consuming the whole
                    // perspective element; otherwise the reader would not advance and this loop
                    // would not end.
                    while (reader.IsStartElement("perspective"))
                    {
                        PerspectiveConfiguration cfg = new PerspectiveConfiguration(reader);

                        // Dictionary.Add throws ArgumentException on a duplicate perspective id,
                        // whether it repeats within the XML or is already in the dictionary.
                        m_UserPerspectives.Add(cfg.Id, cfg);
                    }

                    reader.ReadEndElement();
                }
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// The userPerspectives element is always written, even when empty, which ReadXml accepts
        /// as an empty element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Write user perspectives
            writer.WriteStartElement(XmlElementNameUserPerspectives);

            foreach (PerspectiveConfiguration cfg in UserPerspectives.Values)
            {
                cfg.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The public interface event is routed to a private backing event, so handlers attach only
        /// through an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { m_PropertyChanged += value; }
            remove { m_PropertyChanged -= value; }
        }

        private event PropertyChangedEventHandler m_PropertyChanged;

        #region RaisePropertyChanged

        private void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            if (m_PropertyChanged != null)
            {
                m_PropertyChanged(this, e);
            }
        }

        #endregion

        #endregion

    }
}
