using System;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using System.Xml.Schema;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Provides a configuration for the graph mediator component.
	/// </summary>
	public class GraphMediatorConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The xml element name.
		/// </summary>
		public const string XmlElementName = "graphMediator";

		/// <summary>
		/// The xml type name.
		/// </summary>
		public const string XmlTypeName = "GraphMediatorConfiguration";

		/// <summary>
		/// The xml schema namespace.
		/// </summary>
		public const string XmlSchemaNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

		/// <summary>
		/// The xml attribute name for the LogicalNetId attribute.
		/// </summary>
		public const string XmlAttributeLogicalNetId = "logicalNetId";

		/// <summary>
		/// The xml attribute name for the LogicalFactoryId attribute.
		/// </summary>
		public const string XmlAttributeLogicalFactoryId = "logicalFactoryId";

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphMediatorConfiguration"/> class.
		/// </summary>
		public GraphMediatorConfiguration()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphMediatorConfiguration"/> class.
		/// </summary>
		/// <param name="id">The identifier of the configuration element.</param>
		public GraphMediatorConfiguration(String id)
			: base(id)
		{
		}

		/// <summary>
		/// LogicalNetId
		/// </summary>
		private string m_LogicalNetId;

		/// <summary>
		/// Gets or sets the identifier of the LogicalNetId.
		/// </summary>
		public virtual string LogicalNetId
		{
			// Virtual, so subclasses may override it; the writer goes through the property and so
			// picks up overrides.
			get
			{
				// The empty-string fallback is stored so later reads return the same instance.
				if (m_LogicalNetId == null)
				{
					m_LogicalNetId = string.Empty;
				}
				return m_LogicalNetId;
			}
			set { m_LogicalNetId = value; }
		}

		/// <summary>
		/// LogicalFactoryId
		/// </summary>
		private string m_LogicalFactoryId;

		/// <summary>
		/// Gets or sets the identifier of the LogicalFactoryId.
		/// </summary>
		public virtual string LogicalFactoryId
		{
			// Same null-to-empty rule as LogicalNetId.
			get
			{
				if (m_LogicalFactoryId == null)
				{
					m_LogicalFactoryId = string.Empty;
				}
				return m_LogicalFactoryId;
			}
			set { m_LogicalFactoryId = value; }
		}

		#region Xml I/O Methods

		/// <summary>
		/// Reads the xml attributes.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			// Base attributes are read first, then both ids.
			this.LogicalNetId = XmlUtils.ReadAttribute(reader, XmlAttributeLogicalNetId);
			this.LogicalFactoryId = XmlUtils.ReadAttribute(reader, XmlAttributeLogicalFactoryId);
		}

		/// <summary>
		/// Writes the Xml attributes of this element.
		/// </summary>
		/// <param name="writer">An Xml writer.</param>
		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			// Write attributes, but use this.LogicalNetId/LogicalFactoryId here, because of possible overrides.

			XmlUtils.TryWriteAttributeString(writer, XmlAttributeLogicalNetId, this.LogicalNetId);
			// Uses TryWriteAttributeString rather than WriteAttribute as the other configuration
			// classes do.
			XmlUtils.TryWriteAttributeString(writer, XmlAttributeLogicalFactoryId, this.LogicalFactoryId);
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
			return GraphMediatorConfiguration.XmlElementName;
		}

		/// <summary>
		/// Returns the Xml schema for this instance.
		/// </summary>
		/// <returns></returns>
		protected override XmlSchema GetXmlSchema()
		{
			// Any code path that asks for this schema throws.
			throw new NotImplementedException();
		}
		
		#endregion
	}
}
