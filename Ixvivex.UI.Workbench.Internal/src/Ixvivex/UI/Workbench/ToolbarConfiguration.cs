/*
 * Holds a toolbar definition that is read from and written to XML. The toolbar is identified
 * either by its own id or by a ref to another toolbar, and exactly one of the two must be present
 * when reading. Attributes are read first. The elements follow in a fixed order: an optional
 * layout, kept as raw outer XML, and then an optional actions list of ActionConfiguration entries.
 * Writing emits the same order, so a written toolbar can be read back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.UI.Internal.Actions;

namespace Ixvivex.UI.Workbench
{
	/// <summary>
	/// Represents the configuration of an toolbar.
	/// </summary>
	[Serializable]
	[XmlRoot(XmlElementName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
	public sealed class ToolbarConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The Xml element name: "toolbar".
		/// </summary>
		public const string XmlElementName = "toolbar";

		/// <summary>
		/// The Xml type name: "ToolbarConfiguration".
		/// </summary>
		public const string XmlTypeName = "ToolbarConfiguration";

		private string m_RefId = string.Empty;
		private string m_Name = string.Empty;
		private string m_Description = string.Empty;
		/// <summary>
		/// A new toolbar is Fixed unless a constructor or the "type" attribute says otherwise.
		/// </summary>
		private ToolbarType m_ToolbarType = ToolbarType.Fixed;
		private readonly List<ActionConfiguration> m_ActionConfigs = new List<ActionConfiguration>();
        /// <summary>
        /// Stays null until a layout element is read or the property is set; null or empty means
        /// nothing is written.
        /// </summary>
        private string m_DefaultLayout; 

        public ToolbarConfiguration()
		{
		}

		/// <summary>
		/// The refId flag decides where the id goes: true stores it as the reference, false as this
		/// toolbar's own Id; null or empty throws.
		/// </summary>
		public ToolbarConfiguration(string id, bool refId)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new StringArgumentException("id");
			}

			if (refId)
			{
				m_RefId = id;
			}
			else
			{
				Id = id;
			}
		}

		public ToolbarConfiguration(string id, string name, ToolbarType type)
			: this(id, false)
		{
			// A null or empty name keeps the empty-string default, so Name is never null after
			// this constructor.
			if (!string.IsNullOrEmpty(name))
			{
				m_Name = name;
			}

			m_ToolbarType = type;
		}

		/// <summary>
		/// Gets the associated toolbar id.
		/// </summary>
		/// <value>The id.</value>
		public string RefId
		{
			get { return m_RefId; }
		}

		/// <summary>
		/// Gets or sets the toolbar name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// Gets or sets the toolbar description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}
		
		/// <summary>
		/// Gets or sets the toolbar type.
		/// </summary>
		/// <value>The type.</value>
		public ToolbarType ToolbarType
		{
			get { return m_ToolbarType; }
			set { m_ToolbarType = value; }
		}

        /// <summary>
        /// Gets an array of the actions configured for this toolbar.
        /// </summary>
        /// <value>The array of action configurations.</value>
        public ActionConfiguration[] ActionConfigurations
        {
            // ToArray returns a copy, so changes to the returned array do not alter the configured
            // actions.
            get { return m_ActionConfigs.ToArray(); }
        }

        /// <summary>
        /// Gets or sets the external layout for this toolbar.
        /// </summary>
        public string DefaultLayout
        {
            get { return m_DefaultLayout; }
            set { m_DefaultLayout = value; }
        }
        
		#region Xml Serialization

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// Missing attributes become empty strings, so the id/ref checks below only need to
			// test for empty.
			Id = reader.GetAttribute("id") ?? string.Empty;
			m_RefId = reader.GetAttribute("ref") ?? string.Empty;

            // Both set, for example id="main" with ref="main2", is rejected.
            if (!string.IsNullOrEmpty(m_RefId) && !string.IsNullOrEmpty(Id))
            {
				throw new PlatformConfigurationException("Id constraint violated: either id or ref.");
            }

            // Neither set is rejected too, so a toolbar always carries exactly one of id or ref.
            if (string.IsNullOrEmpty(m_RefId) && string.IsNullOrEmpty(Id))
            {
				throw new PlatformConfigurationException("Id constraint violated: either id or ref.");
            }

			m_Name = reader.GetAttribute("name") ?? string.Empty;
			m_Description = reader.GetAttribute("description") ?? string.Empty;

			string type = reader.GetAttribute("type");
			if (string.IsNullOrEmpty(type))
			{
				m_ToolbarType = ToolbarType.Fixed;
			}
			else
			{
				// Parsing ignores case, so "multibar" yields MultiBar; a name that is not a
				// ToolbarType member makes Enum.Parse throw.
				m_ToolbarType = (ToolbarType)Enum.Parse(typeof(ToolbarType), type, true);
			}
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);

            // The layout is only recognized before actions; ReadOuterXml consumes the whole
            // element and moves the reader to the next sibling.
            if (reader.IsStartElement("layout"))
            {
                m_DefaultLayout = reader.ReadOuterXml();
            }

			if (reader.IsStartElement("actions"))
			{
				// An empty <actions/> has no end tag, so it is consumed with ReadStartElement
				// alone, and ReadEndElement must not run.
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("actions");
					return;
				}

				reader.ReadStartElement("actions");
				// Reading stops at the first element that is not an action, after which
				// ReadEndElement expects the closing actions tag.
				while (reader.IsStartElement("action"))
				{
					var actionConfiguration = new ActionConfiguration();
					actionConfiguration.ReadXml(reader);
					m_ActionConfigs.Add(actionConfiguration);
				}
				reader.ReadEndElement();
			}
        }


		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			
			// ref is written only when set, but name, description and type are always written,
			// even as empty strings.
			if (!string.IsNullOrEmpty(m_RefId))
			{
				writer.WriteAttributeString("ref", m_RefId);
			}
			writer.WriteAttributeString("name", m_Name);
			writer.WriteAttributeString("description", m_Description);
			writer.WriteAttributeString("type", m_ToolbarType.ToString());
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The layout is stored as raw XML and must come before actions.
			if (!string.IsNullOrEmpty(m_DefaultLayout))
			{
				// WriteRaw writes the stored string unescaped, so the layout keeps the exact XML
				// that ReadOuterXml captured.
				writer.WriteRaw(m_DefaultLayout);
			}

			// With no actions, the actions element is left out entirely; reading such XML leaves
			// the list empty, so the round trip matches.
			if (m_ActionConfigs.Count > 0)
			{
				writer.WriteStartElement("actions");
				foreach (var config in m_ActionConfigs)
				{
					config.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		protected override string GetXmlSchemaNamespace()
		{
			return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
		}

		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}

		protected override string GetXmlElementName()
		{
			return XmlElementName;
		}

		#endregion
	}
}
