namespace Ixvivex.Core.Runtime.Internal.Commands
{
	using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;

	using Ixvivex.Core.Commands;
	using Ixvivex.Core.Runtime;
	using Ixvivex.Core.Runtime.Commands;
	using Ixvivex.Core.Runtime.ComponentModel;
	using Ixvivex.Core.Runtime.Internal.Parameterization;
	using Ixvivex.Core.Utilities;
	
	/// <summary>
	///	Represents the configuration data for a <see cref="Command" />. This class
	///		cannot be inherited.
	///	</summary>
	/// <remarks>
	///	<para>
	///	The runtime environment builds its configuration elements using the information
	///		obtained here.
	///	</para>
	/// </remarks>
	/// <seealso cref="IConfigurationElement" />
	[XmlRoot(ElementName = CommandConfiguration.XmlElementName, Namespace = CommandConfiguration.XmlNamespace, IsNullable = false)]
	public sealed class CommandConfiguration : IConfigurationElement
	{
		/// <summary>
		/// Shared empty result used when the XML holds no parameter elements, so Parameters is
		/// never null after ReadXml.
		/// </summary>
		private static readonly ParameterConfiguration[] m_EmptyParameterization = new ParameterConfiguration[0];

		private const string XmlElementName = "command";
		private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
		private const string XmlSchemaResource = "Platform.Runtime.Schemas.CommandContribution.xsd";

		///	<summary>
		///	Initializes a new instance of the <see cref="CommandConfiguration" />
		///		class using the default values.
		///	</summary>
		public CommandConfiguration()
		{
			Parameters = new ParameterConfiguration[0];

		}

		/// <summary>
		/// Parameters is stored as given; a null array here is not replaced with an empty one.
		/// </summary>
		internal CommandConfiguration(string id, string name, string implementingClass, ParameterConfiguration[] parameters)
		{
			Id = id;
			Name = name;
			DefaultHandler = implementingClass;
			Parameters = parameters;
		}

		///	<summary>
		///Gets the ID of the <see cref="Command" />.
		///	</summary>
		public string Id { get; private set; }

		///	<summary>
		///	Gets the name of the <see cref="Command" />.
		///	</summary>
		public string Name { get; private set; }

		///	<summary>
		///	Gets the name of the class that implements this <see cref="Command" />.
		///	</summary>
		public string DefaultHandler { get; private set; }
		
		///	<summary>
		///	Gets the <see cref="Extension" /> configuration data that contains
		///		this element.
		///	</summary>
		public IExtension DeclaringExtension { get; private set; }
		/// <summary>
		/// Gets the command parameters.
		/// </summary>
		public ParameterConfiguration[] Parameters
		{
			get;
			private set;
		}

		///	<summary>
		/// <see cref="IConfigurationElement.Configure" />
		///	</summary>
		public void Configure(IExtension declaringExtension)
		{
			DeclaringExtension = declaringExtension;
		}

		#region IXmlSerializable Members

		/// <summary>
		/// <see cref="IXmlSerializable.GetSchema" />
		/// </summary>
		XmlSchema IXmlSerializable.GetSchema()
		{
			return XmlUtils.GetSchema(typeof(CommandConfiguration).Assembly, XmlSchemaResource);
		}

		/// <summary>
		/// <see cref="IXmlSerializable.ReadXml" />
		/// </summary>
		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
			Name = XmlUtils.ReadOptionalAttributeString(reader, "name");
			DefaultHandler = XmlUtils.ReadOptionalAttributeString(reader, "implementation");
			// Must be read before ReadStartElement, which moves the reader past the start tag; a
			// self-closing element has no end tag to consume.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement(XmlElementName, XmlNamespace);
			ParameterConfiguration[] parameters;
			// TryReadXml consumes any parameter children between the start and end tags.
			Parameters = ParameterConfiguration.TryReadXml(reader, out parameters) ? parameters : m_EmptyParameterization;
			if (!isEmptyElement)
				reader.ReadEndElement();
		}

		/// <summary>
		/// <see cref="IXmlSerializable.WriteXml" />
		/// </summary>
		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
		}
		#endregion
	}
}
