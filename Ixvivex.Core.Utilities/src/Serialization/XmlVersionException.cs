/*
 * An XmlException that carries a file version, generator and generator version, so that a handler
 * can report which version and producer a rejected file came from.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System.Xml;

    public class XmlVersionException : XmlException
    {
        private readonly string m_Fileversion;
        private readonly string m_Generator;
        private readonly string m_GeneratorVersion;

        /// <summary>
        /// Only the three values are stored. The base constructor called here is the parameterless
        /// one, so the exception has XmlException's default message.
        /// </summary>
        public XmlVersionException(string fileversion, string generator, string generatorVersion)
        {
            this.m_Fileversion = fileversion;
            this.m_Generator = generator;
            this.m_GeneratorVersion = generatorVersion;
        }

        public string Fileversion
        {
            get { return this.m_Fileversion; }
        }

        public string Generator
        {
            get { return this.m_Generator; }
        }

        public string GeneratorVersion
        {
            get { return this.m_GeneratorVersion; }
        }
    }
}
