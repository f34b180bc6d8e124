/*
 * Holds one logger's settings (identifier, name, repository and threshold). It reads and writes
 * them as attributes of a logger XML element through the ConfigurationElement overrides. Unless
 * set otherwise, the repository is log4net-default-repository and the threshold is Warn. The
 * parameterless constructor keeps these defaults, and reading XML then overwrites them from the
 * element.
 */
using System;
using System.Xml;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Defines the Logger configuration element.
    /// </summary>
    public sealed class LoggerConfiguration : ConfigurationElement, ILoggerConfiguration
    {
        private string m_Repository = "log4net-default-repository";
        private LogLevel m_Threshold = LogLevel.Warn;
        private string m_Name;

        public const string XmlTypeName = "Logger";
        public const string XmlElementName = "logger";

        public const string XmlAttributeNameOfThreshold = "threshold";
        public const string XmlAttributeNameOfName = "name";
        public const string XmlAttributeNameOfId = "id";
        public const string XmlAttributeNameOfRepository = "repository";
        public const string XmlSchemaResourceName = "Platform.Runtime.Schemas.Logger.xsd";

        /// <summary>
        /// Default Constructor. Attention this constructor is used by the XmlSerializer.
        /// </summary>
        public LoggerConfiguration()
        {
        }

        public LoggerConfiguration(string id, LogLevel threshold, string name)
            : base(id)
        {
            m_Threshold = threshold;
            m_Name = name;
        }

        public LoggerConfiguration(string id, LogLevel threshold, string name, string repository)
            : this(id, threshold, name)
        {
            m_Repository = repository;
        }

        public string Repository
        {
            get { return m_Repository; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public LogLevel Threshold
        {
            get { return m_Threshold; }
        }

        #region [ ConfigurationBase overrides ]

        protected override string GetXmlSchemaNamespace() {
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

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // The base class reads its attributes first; the three below belong to this element.
            base.ReadXmlAttributes(reader);
            // This replaces the default repository with whatever the optional read returns,
            // including when the attribute is absent.
            m_Repository = Ixvivex.Core.Utilities.XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeNameOfRepository);
            m_Name = Ixvivex.Core.Utilities.XmlUtils.ReadRequiredAttributeString(reader, XmlAttributeNameOfName);
            // An absent threshold falls back to Warn, the same default as the field.
            m_Threshold = Ixvivex.Core.Utilities.XmlUtils.ReadOptionalAttributeAsEnum<LogLevel>(reader, XmlAttributeNameOfThreshold, LogLevel.Warn);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {

            base.WriteXmlAttributes(writer);
            // The threshold is written as the lowercase member name, so Warn becomes warn.
            // Enum.GetName returns null for a value that is not a defined member, so Threshold has
            // to be a named LogLevel.
            Ixvivex.Core.Utilities.XmlUtils.WriteRequiredAttributeString(writer, XmlAttributeNameOfThreshold, Enum.GetName(typeof(LogLevel), Threshold).ToLowerInvariant());
            Ixvivex.Core.Utilities.XmlUtils.TryWriteAttributeString(writer, XmlAttributeNameOfRepository, Repository);
            Ixvivex.Core.Utilities.XmlUtils.WriteRequiredAttributeString(writer, XmlAttributeNameOfName, Name);
        }

        #endregion

        public override string ToString()
        {
            // Returns the id kept by the base class, not the logger name.
            return Id;
        }

    }
}
