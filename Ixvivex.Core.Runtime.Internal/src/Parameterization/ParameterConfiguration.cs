/*
 * Holds one command parameter's id, name, value, type id and optional flag, filled either by the
 * constructor or from the attributes of a commandParameter XML element, and written back as
 * attributes by WriteXml. TryReadXml reads a run of consecutive such elements into an array.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Internal.Parameterization
{
	[Serializable]
	[XmlRoot(XmlElementName, Namespace = XmlNamespace, IsNullable = false)]
	public class ParameterConfiguration : IXmlSerializable, IParameterConfiguration
	{
		public const string XmlElementName = "commandParameter";

		public const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

		public const string XmlSchemaResource = "Platform.Runtime.Schemas.CommandContribution.xsd";

		private string m_Id;
		private string m_Name;
		private string m_Values;
		private string m_TypeId;
		private bool m_Optional;

		public string Id { get { return m_Id; } }
		public string Name { get { return m_Name; } }
		public string Value { get { return m_Values; } }
		public string TypeId { get { return m_TypeId; } }
		public bool Optional { get { return m_Optional; } }

		public ParameterConfiguration()
		{
		}

		public ParameterConfiguration(string id, string name, string value, string typeid, bool optional)
		{
			m_Id = id;
			m_Name = name;
			m_Values = value;
			m_TypeId = typeid;
			m_Optional = optional;
		}

		internal static bool TryReadXml(XmlReader reader, out ParameterConfiguration[] parameterConfigurations)
		{
			List<ParameterConfiguration> configurations = null;
			// MoveToContent skips whitespace and comments; the loop stops at the first node that
			// is not an element with exactly this qualified name, so a prefixed commandParameter
			// ends the run.
			while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == XmlElementName)
			{
				if (configurations == null)
				{
					configurations = new List<ParameterConfiguration>();
				}
				ParameterConfiguration configuration = new ParameterConfiguration();
				configuration.ReadXml(reader);
				configurations.Add(configuration);
			}
			// No matching element yields null and false rather than an empty array.
			parameterConfigurations = configurations == null ? null : configurations.ToArray();
			return parameterConfigurations != null;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			m_Id = reader.GetAttribute("id");
			m_Name = reader.GetAttribute("name");
			m_Values = reader.GetAttribute("value");
			m_TypeId = reader.GetAttribute("typeId");
			// A missing or unparsable optional attribute leaves the flag false; bool.TryParse
			// accepts true in any letter case.
			bool.TryParse(reader.GetAttribute("optional"), out m_Optional);
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement(XmlElementName, XmlNamespace);
			}
			else
			{
				// Only an element with no content passes: ReadStartElement checks the local name
				// and namespace, and ReadEndElement throws XmlException if a child element or text
				// follows.
				reader.ReadStartElement(XmlElementName, XmlNamespace);
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("id", m_Id);
			writer.WriteAttributeString("name", m_Name);
			writer.WriteAttributeString("value", m_Values);
			writer.WriteAttributeString("typeId", m_TypeId);

			// The optional attribute is always written, as true or false, never omitted.
			if (m_Optional)
				writer.WriteAttributeString("optional", "true");
			else
				writer.WriteAttributeString("optional", "false");
		}
	}
}
