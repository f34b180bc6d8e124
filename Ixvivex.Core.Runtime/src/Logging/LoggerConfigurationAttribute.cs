/*
 * Declares a logger configuration as an extension of the ixvivex.core.runtime.loggers point. It
 * supplies its settings as a logger XML element, built with the same attribute names that
 * LoggerConfiguration reads. Without a repository argument it uses log4net-default-repository.
 */
using System;
using System.Globalization;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Marks the <see cref="LoggerConfiguration"/> as a child extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class LoggerConfigurationAttribute : ExtensionAttribute
    {
        private readonly string m_Repository;
        private readonly LogLevel m_Threshold;
        private string m_Configuration;

        public LoggerConfigurationAttribute(string id, string bundleId, LogLevel threshold, string name, string repository)
            : base(id, bundleId, "ixvivex.core.runtime.loggers")
        {
            m_Threshold = threshold;
            this.Name = name;
            m_Repository = repository;
        }

        public LoggerConfigurationAttribute(string id, string bundleId, LogLevel threshold, string name)
            : this(id, bundleId, threshold, name, "log4net-default-repository") { }

        public override string Configuration
        {
            get
            {
                // The XML is built on first read and cached. A value set before that is returned
                // unchanged.
                if (m_Configuration == null)
                {
                    m_Configuration = GetConfigurationXml();
                }
                return m_Configuration;
            }
            set { m_Configuration = value; }
        }

        private string GetConfigurationXml()
        {
            // For id a, name b and threshold Warn with the default repository, this gives <logger
            // id='a' name='b' repository='log4net-default-repository' threshold='Warn' />. The
            // threshold keeps the enum member's own casing, and the invariant culture keeps the
            // output the same on every machine.
            return string.Format(
                CultureInfo.InvariantCulture,
                "<{0} {1}='{2}' {3}='{4}' {5}='{6}' {7}='{8}' />",
                LoggerConfiguration.XmlElementName,
                LoggerConfiguration.XmlAttributeNameOfId, this.Id,
                LoggerConfiguration.XmlAttributeNameOfName, this.Name,
                LoggerConfiguration.XmlAttributeNameOfRepository, m_Repository,
                LoggerConfiguration.XmlAttributeNameOfThreshold, m_Threshold
                );
        }
    }
}
