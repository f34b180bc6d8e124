using System;
using System.Collections.Generic;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using System.Xml.Schema;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Provides a configuration for logical nets.
	/// </summary>
	public class LogicalNetConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The xml element name.
		/// </summary>
		public const string XmlElementName = "net";

		/// <summary>
		/// The xml type name.
		/// </summary>
		public const string XmlTypeName = "LogicalNetConfiguration";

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
		/// Initializes a new instance of the <see cref="LogicalNetConfiguration"/> class.
		/// </summary>
		public LogicalNetConfiguration()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogicalNetConfiguration"/> class.
		/// </summary>
		/// <param name="id">The identifier of the configuration element.</param>
		public LogicalNetConfiguration(String id)
			: base(id)
		{
		}

		/// <summary>
		/// Null is stored as given and turned into an empty string on first read.
		/// </summary>
		private string m_AdaptedType;

		/// <summary>
		/// Gets or sets the class name of the graph net adapter.
		/// </summary>
		public string AdaptedType
		{
			get
			{
				// The getter never returns null, so the writer always gets a string.
				if (m_AdaptedType == null)
				{
					m_AdaptedType = string.Empty;
				}
				return m_AdaptedType;
			}
			set { m_AdaptedType = value; }
		}

		private string m_AdapterId;

		/// <summary>
		/// The identifier of the graph net adapter.
		/// </summary>
		public string AdapterId
		{
			get
			{
				// Same lazy null-to-empty rule as AdaptedType.
				if (m_AdapterId == null)
				{
					m_AdapterId = string.Empty;
				}
				return m_AdapterId;
			}
			set { m_AdapterId = value; }
		}

		/// <summary>
		/// Created on first access and never replaced; there is no setter, so callers add to the
		/// collection instead.
		/// </summary>
		private ICollection<GraphElementConfiguration> m_GraphElementConfigurations;

		/// <summary>
		/// Gets the graph element configurations.
		/// </summary>
		public ICollection<GraphElementConfiguration> GraphElementConfigurations
		{
			get
			{
				// Reading the property always yields a list, so the read loop can add without a
				// null check.
				if (m_GraphElementConfigurations == null)
				{
					m_GraphElementConfigurations = new List<GraphElementConfiguration>();
				}
				return m_GraphElementConfigurations;
			}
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
			return LogicalNetConfiguration.XmlTypeName;
		}

		/// <summary>
		/// Return the Xml element name.
		/// </summary>
		protected override string GetXmlElementName()
		{
			return LogicalNetConfiguration.XmlElementName;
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

		#region Xml I/O Methods

		/// <summary>
		/// Reads the xml attributes.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// Attributes are read before child elements, matching the write order.
			base.ReadXmlAttributes(reader);
			this.AdaptedType = XmlUtils.ReadAttribute(reader, XmlAttributeAdaptedType);
			this.AdapterId = XmlUtils.ReadAttribute(reader, XmlAttributeAdapterId);
		}

		/// <summary>
		/// Writes the Xml attributes of this element.
		/// </summary>
		/// <param name="writer">An Xml writer.</param>
		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			XmlUtils.WriteAttribute(writer, XmlAttributeAdaptedType, this.AdaptedType);
			XmlUtils.WriteAttribute(writer, XmlAttributeAdapterId, this.AdapterId);
		}

		/// <summary>
		/// Reads the xml elements.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			// Base child elements come first; graph element children must follow them.
			base.ReadXmlElements(reader);

			// Reads consecutive "element" children only; the loop stops at the first child with
			// another name, and anything after it is not read here.
			while (reader.IsStartElement(GraphElementConfiguration.XmlElementName))
			{
				// This call must move the reader past the element; if it did not, the while
				// condition would stay true forever.
				GraphElementConfiguration element =
					XmlUtils.ReadElement<GraphElementConfiguration>(reader, GraphElementConfiguration.XmlElementName);
				// Items read are added to any already present, so reading twice into one instance
				// duplicates them.
				this.GraphElementConfigurations.Add(element);
			}
		}

		/// <summary>
		/// Writes the Xml elements of this element.
		/// </summary>
		/// <param name="writer">An Xml writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first so the read side finds them in the same order.
			base.WriteXmlElements(writer);

			foreach (GraphElementConfiguration item in this.GraphElementConfigurations)
			{
				// Items are written in collection order, and reading them back keeps that order.
				XmlUtils.WriteElement<GraphElementConfiguration>(writer, GraphElementConfiguration.XmlElementName, item);
			}
		}

		#endregion
	}
}
