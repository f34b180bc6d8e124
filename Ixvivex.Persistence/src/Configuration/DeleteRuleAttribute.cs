/*
 * Describes a DeleteRule implementation through a class-level attribute that registers it at the
 * delete-rule extension point and also serves it as IRuleConfiguration. The constructor passes id,
 * bundle, point and implementation to the base and keeps the target type here. The interface
 * members turn both types into name strings through Utils.GetImplementationName. Configuration
 * yields one self-closing element whose element and attribute names come from
 * DeleteRuleConfiguration's constants, so the two classes must stay in step.
 */
using System;
using System.Globalization;
using System.Text;
using Ixvivex.Rules.Configuration;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Plugin;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Configuration {

	/// <summary>
	/// Used in combination with <see cref="PluginAttribute"/> and <see cref="ExtendAttribute"/>.
	/// This attribute is used to configure a DeleteRule implementation.
	/// It creates a piece of Xml that must be exactly like configuration element <see cref="DeleteRuleConfiguration"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class DeleteRuleAttribute : ExtensionAttribute, IRuleConfiguration {
		private readonly Type m_TargetType;
		private string m_Configuration;

		public DeleteRuleAttribute(string id, string bundleId, Type implementation, Type targetType)
			: base(id, bundleId, Constants.Points.DeleteRulePoint, implementation) {
			this.m_TargetType = targetType;
		}

		#region IRuleConfiguration Members
		string IRuleConfiguration.TargetType {
			get { return Utils.GetImplementationName(this.TargetType); }
		}

		string IRuleConfiguration.Implementation {
			get { return Utils.GetImplementationName(base.Implementation); }
		}

		public Type TargetType {
			get { return this.m_TargetType; }
		}

		/// <summary>
		/// Built on first read and cached; assigning null makes the next read rebuild it, while any
		/// other assigned value is returned unchanged.
		/// </summary>
		public override string Configuration {
			get {
				if (this.m_Configuration == null)
					this.m_Configuration = this.GetConfigurationXml();
				return this.m_Configuration;
			}
			set { this.m_Configuration = value; }
		}
		#endregion

		private string GetConfigurationXml() {
			StringBuilder sb = new StringBuilder();

			// With id "a" this gives <deleteRule id='a' targetType='…' implementation='…' />, with
			// each type shown as its implementation name.
			sb.Append(String.Format(CultureInfo.InvariantCulture, "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />",
				DeleteRuleConfiguration.XmlElementName,
				"id", base.Id,
				DeleteRuleConfiguration.XmlAttributeTargetType, Utils.GetImplementationName(this.TargetType),
				DeleteRuleConfiguration.XmlAttributeImplementation, Utils.GetImplementationName(base.Implementation)
			));

			return sb.ToString();
		}
	}
}
