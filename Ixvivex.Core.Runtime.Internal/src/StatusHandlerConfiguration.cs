/*
 * Holds one status handler's settings (id, name, description, implementation and priority) as raw
 * strings. They are filled either by the constructors or by reading the attributes of a
 * statusHandler XML element. Only reading is supported: GetSchema and WriteXml throw
 * NotSupportedException. The priority text is not checked here; StatusHandlerHandle parses it into
 * an integer and rejects values that are not numbers.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Internal {
	[Serializable]
	[XmlRoot(XmlElementName, Namespace="http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable=false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal sealed class StatusHandlerConfiguration : ITypedXmlSerializable {
		public const string XmlSchemaResource = "Ixvivex.Core.Runtime.Schemas.StatusHandler.xsd";
		public const string XmlElementName = "statusHandler";
		public const string XmlTypeName = "StatusHandlerConfiguration";

		private string m_StatusHandlerId;
		private string m_Name;
		private string m_Description;
        /// <summary>
        /// Implementation is a classname or a service; or an ObjectFacory xml attribute that declaring so.
        /// </summary>
        private string m_Implementation;
		private string m_Priority;


		#region Constructors

		public StatusHandlerConfiguration() {}

		/// <summary>
		/// A null or empty id throws ArgumentNullException, with the text passed as the parameter
		/// name.
		/// </summary>
		public StatusHandlerConfiguration(string id) {
			if (String.IsNullOrEmpty(id))
				throw new ArgumentNullException("Id cannot be null or empty");
			m_StatusHandlerId = id;
		}

		/// <summary>
		/// Only an exact empty string is rejected for priority or implementation. Null values pass
		/// these checks, and name and description are not checked at all.
		/// </summary>
		public StatusHandlerConfiguration(string id, string name, string description, string priority, string implementation)
			: this(id) {
			if (priority == string.Empty)
				throw new ArgumentNullException("Priority shall not be null.");
			if (implementation == string.Empty)
				throw new ArgumentNullException("Implementation shall not be null.");

			m_Name = name;
			m_Description = description;
			m_Priority = priority;
			m_Implementation = implementation;
		}

		#endregion

		#region Public methods

		public string StatusHandlerId {
			get { return m_StatusHandlerId; }
		}

		public string Name {
			get { return m_Name; }
		}

		public string Description {
			get { return m_Description; }
		}

		public string Implementation {
			get { return m_Implementation; }
		}

		public string Priority {
			get { return m_Priority; }
		}
		#endregion

        #region Implementation of ITypedXmlSerializable

        public string XmlSchemaNamespace
        {
            // This returns the same namespace that the XmlRoot attribute declares for the element.
            get { return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd"; }
        }

        string ITypedXmlSerializable.XmlTypeName
        {
            get { return XmlTypeName; }
        }

        string ITypedXmlSerializable.XmlElementName
        {
            get { return XmlElementName; }
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema() {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Each attribute that is missing from the element leaves its field null. A self-closing
		/// element is consumed by one ReadStartElement. Otherwise the start tag and then the end
		/// tag are read, so any child element between them makes ReadEndElement throw.
		/// </summary>
		public void ReadXml(XmlReader reader) {
			reader.MoveToContent();
			m_StatusHandlerId = reader.GetAttribute("id");
			m_Name = reader.GetAttribute("name");
			m_Description = reader.GetAttribute("description");
			m_Implementation = reader.GetAttribute("implementation");
			m_Priority = reader.GetAttribute("priority");
			if (reader.IsEmptyElement) {
				reader.ReadStartElement();
			} else {
				reader.ReadStartElement();
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer) {
			throw new NotSupportedException();
		}
		#endregion
	}
}
