/*
 * Marks a class as a rule extension and turns the attribute into rule configuration. The
 * constructor registers the class with the base extension attribute under RuleConstants.RulePoint
 * and keeps the target type. The explicit IRuleConfiguration properties report both types as
 * implementation-name strings, while the public TargetType keeps the Type itself.
 */
using System;
using System.Text;
using System.Globalization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Configuration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RuleAttribute : ExtensionAttribute, IRuleConfiguration
    {
        private readonly Type m_TargetType;
        private string m_Configuration;

        public RuleAttribute(
            string id,
            string bundleId,
            Type implementation,
            Type targetType) : base(id, bundleId, RuleConstants.RulePoint, implementation)
        {
            m_TargetType = targetType;
        }

        #region IRuleConfiguration implementation

        string IRuleConfiguration.TargetType
        {
            get { return Utils.GetImplementationName(TargetType); }
        }

        string IRuleConfiguration.Implementation
        {
            get { return Utils.GetImplementationName(Implementation); }
        }

        public Type TargetType
        {
            get { return m_TargetType; }
        }
        #endregion

        #region IExtension implementation
        public override string Configuration
        {
            // The XML is built on first read and cached; assigning a string replaces it, and
            // assigning null makes the next read rebuild it.
            get { return m_Configuration ?? (m_Configuration = GetConfigurationXml()); }
            set { m_Configuration = value; }
        }
        #endregion

        private string GetConfigurationXml()
        {
            var sb = new StringBuilder();

            // Produces one self-closing element such as <rule id='x' targetType='A'
            // implementation='B' />, using the names that RuleConfiguration reads and formatting
            // with the invariant culture.
            sb.Append(string.Format(
                CultureInfo.InvariantCulture,
                "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />",
                RuleConfiguration.XmlElementName,
                ConfigurationElement.XmlAttributeId, Id,
                RuleConfiguration.XmlAttributeTargetType, Utils.GetImplementationName(TargetType),
                RuleConfiguration.XmlAttributeImplementation, Utils.GetImplementationName(Implementation)));

            return sb.ToString();
        }
    }
}
