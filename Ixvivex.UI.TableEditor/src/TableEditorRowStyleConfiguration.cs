using System.Xml;
using System.Xml.Schema;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Deines all settings for a table rows style.
	/// </summary>
	public class TableEditorRowStyleConfiguration : XmlSerializable
	{
		/// <summary>
		/// Id of the table row style type.
		/// </summary>
		public string TypeId { get; set; }

		/// <summary>
		/// Row background color.
		/// </summary>
		public string BackColor { get; set; }

		/// <summary>
		/// Row background color gradient end color.
		/// </summary>
		public string BackColorGradient { get; set; }

		/// <summary>
		/// LinearGradientMode for BackColor and BackColorGradient.
		/// </summary>
		public string BackColorGradientMode { get; set; }

		/// <summary>
		/// Expression in a InfixExpressionSyntax that selects the rows to which this style should be applied.
		/// </summary>
		public string Expression { get; set; }

		/// <summary>
		/// Returns the xml namespace.
		/// </summary>
		/// <returns>Xml namespace.</returns>
		protected override string GetXmlSchemaNamespace()
		{
			return IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace;
		}

		/// <summary>
		/// Returns the xml type name.
		/// </summary>
		/// <returns>Xml type name.</returns>
		protected override string GetXmlTypeName()
		{
			return "TableEditorRowStyleConfiguration";
		}

		/// <summary>
		/// Returns the xml element name.
		/// </summary>
		/// <returns>Xml element name.</returns>
		protected override string GetXmlElementName()
		{
			return "rowStyle";
		}

		/// <summary>
		/// Reads the XML attributes.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// typeId is the only attribute that must be present. The color and mode values stay
			// raw strings, or null when absent, and are not parsed here.
			TypeId = XmlUtils.ReadRequiredAttributeString(reader, "typeId");
			BackColor = XmlUtils.ReadAttribute(reader, "backColor");
			BackColorGradient = XmlUtils.ReadAttribute(reader, "backColorGradient");
			BackColorGradientMode = XmlUtils.ReadAttribute(reader, "backColorGradientMode");
		}

		/// <summary>
		/// Reads the XML elements.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			// Only an element named exactly "Expression", with an uppercase E, is read.
			// ReadInnerXml returns its raw content and moves the reader past it.
			if (reader.IsStartElement("Expression"))
			{
				Expression = reader.ReadInnerXml();
			}
		}
	}
}
