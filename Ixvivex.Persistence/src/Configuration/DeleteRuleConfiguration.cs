/*
 * Reads and writes the deleteRule XML element that configures a DeleteRule implementation, keeping
 * its target type and implementation as name strings. The overrides give the ConfigurationElement
 * base what it needs: element and type names, a schema namespace, a schema from an embedded .xsd,
 * and attribute reading and writing that each first defer to the base. The public constants are
 * shared with DeleteRuleAttribute, which builds the same element as a string, so renaming one here
 * renames it in both.
 */
using Ixvivex.Rules.Configuration;
using Ixvivex.Core.Runtime;
using System.Xml;
using Ixvivex.Core.Runtime.Plugin;
using System.Xml.Schema;
using Ixvivex.Core.Utilities;
using System.Reflection;

namespace Ixvivex.Persistence.Configuration {

	/// <summary>
	/// Used in combination with <see cref="PluginAttribute"/> and <see cref="ExtendAttribute"/>
	/// This class is used to configure a DeleteRule implementation when Xml-configuration is used.
	/// The attribute <see cref="DeleteRuleAttribute"/>  creates a piece of Xml that must be exactly
	/// like this command object.
	/// </summary>
	public sealed class DeleteRuleConfiguration : ConfigurationElement, IRuleConfiguration {
		#region Static Fields
		public const string XmlAttributeImplementation = "implementation";
		public const string XmlAttributeTargetType = "targetType";
		public const string XmlElementName = "deleteRule";

		public const string XmlTypeName = "DeleteRule";
		public const string XmlSchemaResourceName = "Ixvivex.Persistence.Schemas.DeleteRuleConfiguration.xsd";
		#endregion
		#region Fields
		private string m_TargetType;
		private string m_Implementation;
		#endregion

		public string TargetType {
			get { return this.m_TargetType; }
		}

		public string Implementation {
			get { return this.m_Implementation; }
		}

		#region Utility methods
		#region ReadXmlAttributes
		/// <summary>
		/// GetAttribute returns null for an absent attribute, so a missing implementation or
		/// targetType leaves that property null instead of failing here.
		/// </summary>
		protected override void ReadXmlAttributes(XmlReader reader) {
			base.ReadXmlAttributes(reader);
			this.m_Implementation = reader.GetAttribute(DeleteRuleConfiguration.XmlAttributeImplementation);
			this.m_TargetType = reader.GetAttribute(DeleteRuleConfiguration.XmlAttributeTargetType);
		}
		#endregion
		#region WriteXmlAttributes
		protected override void WriteXmlAttributes(XmlWriter writer) {
			base.WriteXmlAttributes(writer);

			// Uses the same attribute names DeleteRuleAttribute emits; the order differs from that
			// string, but XML gives attribute order no meaning.
			writer.WriteAttributeString(DeleteRuleConfiguration.XmlAttributeImplementation, this.Implementation);
			writer.WriteAttributeString(DeleteRuleConfiguration.XmlAttributeTargetType, this.TargetType);
		}
		#endregion
		#region GetXmlSchemaNamespace
		protected override string GetXmlSchemaNamespace() {
			return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
		}
		#endregion
		#region GetXmlTypeName
		protected override string GetXmlTypeName() {
			return DeleteRuleConfiguration.XmlTypeName;
		}
		#endregion
		#region GetXmlElementName
		protected override string GetXmlElementName() {
			return DeleteRuleConfiguration.XmlElementName;
		}
		#endregion
		#region GetSchema
		/// <summary>
		/// Loads the schema from the resource named by XmlSchemaResourceName in this class's own
		/// assembly, so moving or renaming the .xsd means changing that constant.
		/// </summary>
		protected override XmlSchema GetXmlSchema() {
			return XmlUtils.GetSchema(typeof(DeleteRuleConfiguration).Assembly, DeleteRuleConfiguration.XmlSchemaResourceName);
		}
		#endregion
		#endregion
	}
}
