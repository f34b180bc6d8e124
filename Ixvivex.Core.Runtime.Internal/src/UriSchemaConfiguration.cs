/*
 * Holds one URI schema entry of a bundle configuration and fills it from XML attributes. The
 * checked constructor sets only id and name. The parameterless one leaves every field unset until
 * ReadXml reads id, name, implementation, port and description from the current element. Only
 * reading is supported: GetSchema and WriteXml throw NotSupportedException.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal
{
	[System.Xml.Serialization.XmlRootAttribute("uriSchema", Namespace = "http://schemas.example/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
	internal sealed class UriSchemaConfiguration : ITypedXmlSerializable, System.Xml.Serialization.IXmlSerializable
	{
		public const string XmlElementName = "uriSchema";
		public const string XmlTypeName = "UriSchemaConfiguration";
		/// <summary>
		/// Finds the first run of word characters that ends at a word boundary and is not directly
		/// followed by punctuation; "my schema" yields "my", while "http:" has no match because
		/// every run ends before the colon or inside the word.
		/// </summary>
		private static readonly Regex m_Schema = new Regex(@"(?<Schema>[\w]+)\b(?!\p{P})");
		private string m_Id;
		private string m_Name;

		public UriSchemaConfiguration(string id, string name)
		{
			if (string.IsNullOrEmpty(id)) {
				throw new StringArgumentException("id");
			}

			if (string.IsNullOrEmpty(name)) {
				throw new StringArgumentException("name");
			}

			m_Id = id;
			m_Name = name;
		}

		/// <summary>
		/// Used when the instance is built for deserialization; Id and Name stay null until ReadXml
		/// sets them.
		/// </summary>
		public UriSchemaConfiguration()
		{
		}

		public string Id {
			get { return m_Id; }
		}

		public string Name {
			get { return m_Name; }
		}

		public string Implementation { get; set; }
		public int Port { get; set; }
		public string Description { get; set; }

		public string XmlSchemaNamespace {
			get { return "http://schemas.example/release/0.3/schemas/Bundle.xsd"; }
		}

		string ITypedXmlSerializable.XmlTypeName {
			get { return XmlTypeName; }
		}

		string ITypedXmlSerializable.XmlElementName {
			get { return XmlElementName; }
		}

		public XmlSchema GetSchema()
		{
			throw new NotSupportedException();
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			// The id is stored before the name is checked, so if the name is rejected below, the
			// instance keeps the new id with its previous name.
			m_Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
			string name = XmlUtils.ReadRequiredAttributeString(reader, "name");
			// Only the matched part becomes the name, so any text around it is dropped; a name
			// with no match raises PlatformConfigurationException.
			Match matches = m_Schema.Match(name);
			
			if (matches.Success) {
				m_Name = matches.Value;
			}
			else {
				throw new PlatformConfigurationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.InvalidUriSchema, name));
			}
			
			this.Implementation = XmlUtils.ReadRequiredAttributeString(reader, "implementation");
			this.Port = XmlUtils.ReadAttributeAsInt32(reader, "port");
			this.Description = XmlUtils.ReadRequiredAttributeString(reader, "description");
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
