using System;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using System.Xml.Schema;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Provides a configuration for graph elements.
	/// </summary>
	public class GraphElementConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The xml element name.
		/// </summary>
		public const string XmlElementName = "element";

		/// <summary>
		/// The xml type name.
		/// </summary>
		public const string XmlTypeName = "GraphElementConfiguration";

		/// <summary>
		/// The xml schema namespace.
		/// </summary>
		public const string XmlSchemaNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

		/// <summary>
		/// The xml attribute name for the AdaptedType attribute.
		/// </summary>
		public const string XmlAttributeAdaptedType = "adaptedType";

		/// <summary>
		/// The xml attribute name for the AdapterId attribute.
		/// </summary>
		public const string XmlAttributeAdapterId = "adapterId";

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphElementConfiguration"/> class.
		/// </summary>
		public GraphElementConfiguration()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphElementConfiguration"/> class.
		/// </summary>
		/// <param name="id">The identifier of the configuration element.</param>
		public GraphElementConfiguration(String id)
			: base(id)
		{
		}

		/// <summary>
		/// Null is stored as given and turned into an empty string on first read.
		/// </summary>
		private string m_AdaptedType;

		/// <summary>
		/// Gets or sets the class name of the graph element adapter.
		/// </summary>
		public string AdaptedType
		{
			get
			{
				// The getter never returns null, so callers and the XML writer need no null check.
				if (m_AdaptedType == null)
				{
					m_AdaptedType = string.Empty;
				}
				return m_AdaptedType;
			}
			set { m_AdaptedType = value; }
		}

		/// <summary>
		/// Like AdaptedType, null becomes an empty string when read.
		/// </summary>
		private string m_AdapterId;

		/// <summary>
		/// The identifier of the graph element adapter.
		/// </summary>
		public string AdapterId
		{
			get
			{
				if (m_AdapterId == null)
				{
					m_AdapterId = string.Empty;
				}
				return m_AdapterId;
			}
			set { m_AdapterId = value; }
		}

		/// <summary>
		/// Return the Xml schema namespace.
		/// </summary>
		protected override string GetXmlSchemaNamespace()
		{
			return XmlSchemaNamespace;
		}

		/// <summary>
		/// Return the Xml type name.
		/// </summary>
		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}

		/// <summary>
		/// Return the Xml element name.
		/// </summary>
		protected override string GetXmlElementName()
		{
			return GraphElementConfiguration.XmlElementName;
		}

		/// <summary>
		/// Returns the Xml schema for this instance.
		/// </summary>
		/// <returns></returns>
		protected override XmlSchema GetXmlSchema()
		{
			// Any code path that asks this element for its schema throws.
			throw new NotImplementedException();
		}

		#region Xml I/O Methods

		/// <summary>
		/// Reads the xml attributes.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// Base attributes are read first, so those from ConfigurationElement are set before
			// this class's own.
			base.ReadXmlAttributes(reader);
			// Whatever ReadAttribute returns for a missing attribute is stored; a null still reads
			// back as empty through the getter.
			this.AdaptedType = XmlUtils.ReadAttribute(reader, XmlAttributeAdaptedType);
			this.AdapterId = XmlUtils.ReadAttribute(reader, XmlAttributeAdapterId);
		}

		/// <summary>
		/// Writes the Xml attributes of this element.
		/// </summary>
		/// <param name="writer">An Xml writer.</param>
		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			// Write order mirrors the read order so a written element reads back the same way.
			base.WriteXmlAttributes(writer);
			// An empty AdaptedType is passed to the writer as an empty string, never null.
			XmlUtils.WriteAttribute(writer, XmlAttributeAdaptedType, this.AdaptedType);
			XmlUtils.WriteAttribute(writer, XmlAttributeAdapterId, this.AdapterId);
		}

		#endregion
	}
}
