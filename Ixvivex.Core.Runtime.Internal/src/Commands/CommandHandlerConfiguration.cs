using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.Internal.Parameterization;

namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    ///   Holds the configuration of command handlers that are contributed by bundles through the commands extension point.
    /// </summary>
    sealed internal class CommandHandlerConfiguration: IXmlSerializable
    {
        /// <summary>
        ///   The XML element name corresponding to a CommandHandlerConfiguration.
        /// </summary>
        public const string XmlElementName = "handler";

        /// <summary>
        ///   The XML namespace corresponding to a CommandHandlerConfiguration.
        /// </summary>
        public const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

        /// <summary>
        ///   The XML schema resource corresponding to a CommandHandlerConfiguration.
        /// </summary>
        public const string XmlSchemaResource = "Platform.Runtime.Schemas.CommandContribution.xsd";

        /// <summary>
        ///   The parameters of the handler, keyed by their ID.
        /// </summary>
        private Dictionary<string, ParameterConfiguration> m_CommandParameter;

        /// <summary>
        ///   Creates a new configuration holder.
        /// </summary>
        public CommandHandlerConfiguration()
        {
        }

        /// <summary>
        ///   Creates a new configuration holder.
        /// </summary>
        internal CommandHandlerConfiguration(
            string                                              id,
            string                                              name,
            string                                              implementingClass,
            Dictionary<string, ParameterConfiguration> parameters)
        {
            Id                 = id;
            Name               = name;
            ImplementingClass  = implementingClass;
            // The dictionary is stored as given, not copied, so later changes by the caller show
            // through Parameters.
            m_CommandParameter = parameters;
        }

        /// <summary>
        ///   The ID of the handler. This ID uniquely identifies a command.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        ///   The display name of the handler. This name will be displayed inside the UI of the proxy application.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        ///   The fully qualified name of the class that implements this handler on the proxy application.
        /// </summary>
        public string ImplementingClass { get; private set; }

        /// <summary>
        ///   Implementation of IXmlSerializable method.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            using (Stream schemaStream = typeof(CommandConfiguration).Assembly.GetManifestResourceStream(XmlSchemaResource))
            {
                // The resource must exist under XmlSchemaResource in the assembly of
                // CommandConfiguration; otherwise the stream is null.
                schemaStream.Position = 0;

                return XmlSchema.Read(schemaStream, ReportCompileError);
            }
        }

        /// <summary>
        ///   Reports a configuration XSD compilation error.
        /// </summary>
        private void ReportCompileError(object sender, ValidationEventArgs args)
        {
            // Any schema load problem is turned into a configuration exception, so an invalid
            // embedded schema stops loading instead of being ignored.
            throw new PlatformConfigurationException("Error loading schema: " + args.Message, args.Exception);
        }

        /// <summary>
        ///   Implementation of IXmlSerializable method.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Each missing attribute leaves its property null rather than failing here.
            Id                = reader.GetAttribute("id");
            Name              = reader.GetAttribute("name");
            ImplementingClass = reader.GetAttribute("implementingClass");

            // Parameters from earlier reads are kept; a fresh dictionary is only created when none
            // was supplied.
            if (m_CommandParameter == null)
            {
                m_CommandParameter = new Dictionary<string, ParameterConfiguration>();
            }

            // IsEmptyElement must be read before ReadStartElement, because afterwards the reader
            // is positioned past the start tag and the flag no longer describes this element.
            bool empty = reader.IsEmptyElement;

            reader.ReadStartElement(XmlElementName, XmlNamespace);

            // The loop stops at the first node that is not a commandParameter element, so
            // parameters must come before any other child element or they are not read.
            while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "commandParameter")
            {
                ParameterConfiguration configuration = new ParameterConfiguration();

                ((IXmlSerializable)configuration).ReadXml(reader);

                // A second parameter with the same ID makes Add throw, so parameter IDs must be
                // unique within one handler.
                m_CommandParameter.Add(configuration.Id, configuration);
            }

            // A self-closing element has no end tag, so ReadEndElement is only called when the
            // element had content; calling it otherwise would consume a tag belonging to the
            // parent.
            if (!empty)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        ///   Implementation of IXmlSerializable method.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
        }

        public Dictionary<string, ParameterConfiguration> Parameters
        {
            get { return m_CommandParameter; }
        }
    }
}
