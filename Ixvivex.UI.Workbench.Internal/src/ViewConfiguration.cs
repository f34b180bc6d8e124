using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// XML (de)serializable class holding configuration values of instances
	/// of <see cref="IView"/>.
	/// </summary>
	[Serializable]
	[LabelDecorator("ixvivex.ui.workbench.internal.labelDecorators.viewConfigurationLabeler", "Name", "Description")]
	[XmlRoot("view", DataType = "ViewConfiguration",
		Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
	public sealed class ViewConfiguration : ConfigurationElement
	{
		private string m_Name = string.Empty;
		private string m_Description = string.Empty;
		private string m_IconId = string.Empty;
		private string m_Implementation = string.Empty;
		/// <summary>
		/// Defaults to true, both for configurations built in code and for XML that lacks a
		/// parseable singleInstance attribute.
		/// </summary>
		private bool m_SingleInstance = true;
		/// <summary>
		/// A queue keeps the preferredArea ids in document order.
		/// </summary>
		private readonly Queue<string> m_DefaultAreas = new Queue<string>();
		/// <summary>
		/// Entries are keyed by toolbar Id, or by RefId when Id is empty.
		/// </summary>
		private readonly IDictionary<string, ToolbarConfiguration> m_Toolbars =
			new Dictionary<string, ToolbarConfiguration>();
		private string m_AdaptedType = string.Empty;
		private string m_ConfigurationXml = string.Empty;
		/// <summary>
		/// Created on first access to ConfigurationBag.
		/// </summary>
		private IDictionary<string, string> m_ConfigurationBag;
		private bool m_DisableClose;
		/// <summary>
		/// XML element name of the <see cref="ViewConfiguration"/> class.
		/// </summary>
		public const string XmlElementName = "view";
		/// <summary>
		/// Type name of the <see cref="ViewConfiguration"/> class in XML schemas.
		/// </summary>
		public const string XmlTypeName = "ViewConfiguration";
		/// <summary>
		/// XML schema resource name of the <see cref="ViewConfiguration"/> class.
		/// </summary>
		public const string XmlSchemaResource = "Ixvivex.UI.Workbench.Schemas.ViewConfiguration.xsd";

		/// <summary>
		/// Creates a new empty view configuration.
		/// </summary>
		public ViewConfiguration(string typeId)
			: base(typeId)
		{
		}

		/// <summary>
		/// Creates a new empty view configuration.
		/// </summary>
		public ViewConfiguration()
		{
		}

		/// <summary>
		/// Creates a new view configuration with the given name
		/// and implementation.
		/// </summary>
		public ViewConfiguration(string typeId, string name, string implementation)
			: this(typeId)
		{
			// Name and implementation must be non-empty here. The parameterless constructor leaves
			// both empty until XML is read.
			if (string.IsNullOrEmpty(name))
			{
				throw new StringArgumentException("name");
			}

			if (string.IsNullOrEmpty(implementation))
			{
				throw new StringArgumentException("implementation");
			}

			m_Name = name;
			m_Implementation = implementation;
		}
		#region Properties
		/// <summary>
		/// The (unlocalized) display name of the view.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		/// <summary>
		/// The (unlocalized) description of the view.
		/// </summary>
		public string Description
		{
			get { return m_Description; }
			// Description, IconId, AdaptedType and ConfigurationXml turn null into an empty
			// string, so their getters never return null. Name does no such conversion.
			set { m_Description = value ?? string.Empty; }
		}
		/// <summary>
		/// The associated icon id for the view.
		/// </summary>
		public string IconId
		{
			get { return m_IconId; }
			set { m_IconId = value ?? string.Empty; }
		}
		/// <summary>
		/// The type name of the view to be created.
		/// </summary>
		public string Implementation
		{
			get { return m_Implementation; }
		}
		/// <summary>
		/// The application can only display a single instance of the view at a given time, or multiple instances are allowed.
		/// </summary>
		public bool SingleInstance
		{
			get { return m_SingleInstance; }
		}
		/// <summary>
		/// The areas to render the view into.
		/// </summary>
		public Queue<string> DefaultAreas
		{
			get { return m_DefaultAreas; }
		}
		/// <summary>
		/// The toolbar configurations that should be available through the owning view part(s).
		/// </summary>
		public ICollection<ToolbarConfiguration> Toolbars
		{
			// Returns the dictionary's live value collection, not a copy.
			get { return m_Toolbars.Values; }
		}
		/// <summary>
		/// Gets a toolbar configuration with the given id (key), if present.
		/// </summary>
		/// <param name="id">Id of the toolbar configuration.</param>
		/// <param name="toolbarCfg">Toolbar configuration object.</param>
		/// <returns>True, if toolbar configuration exists; otherwise false.</returns>
		public bool TryGetToolbar(string id, out ToolbarConfiguration toolbarCfg)
		{
			return m_Toolbars.TryGetValue(id, out toolbarCfg);
		}
		/// <summary>
		/// If true, this is an adapter view.
		/// </summary>
		public bool Adapter
		{
			// Derived from AdaptedType. For example, "SomeType" gives true and an empty string
			// gives false.
			get { return !string.IsNullOrEmpty(this.AdaptedType); }
		}
		/// <summary>
		/// The type name of the adapted view. 
		/// </summary>
		/// <remarks>
		/// If this is not empty <see cref="Adapter"/> will be true.
		/// </remarks>
		public string AdaptedType
		{
			get { return m_AdaptedType; }
			private set { m_AdaptedType = value ?? string.Empty; }
		}
		/// <summary>
		/// Unparsed arbitrary configuration data.
		/// </summary>
		public string ConfigurationXml
		{
			get { return m_ConfigurationXml; }
			private set { m_ConfigurationXml = value ?? string.Empty; }
		}
		/// <summary>
		/// Bag which holds user-defined configuration data.
		/// </summary>
		public IDictionary<string, string> ConfigurationBag
		{
			get
			{
				if (m_ConfigurationBag == null)
				{
					m_ConfigurationBag = new Dictionary<string, string>();
				}
				return m_ConfigurationBag;
			}
		}
		/// <summary>
		/// Diables the close of the view
		/// </summary>
		[Experimental]
		public bool DisableClose
		{
			get { return m_DisableClose; }
		}
		#endregion
		#region Object Members
		/// <summary>
		/// The default string representation of the view configuration class.
		/// </summary>
		public override string ToString()
		{
			return base.Id;
		}
		#endregion
		#region XmlSerializable
		/// <summary>
		/// Reads all XML attributes.
		/// </summary>
		/// <param name="reader">Input reader instance.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			//
			//	Mandatory:
			//
			m_Implementation = reader.GetAttribute("implementation");
			//
			//	Optional:
			//
			XmlUtils.TryReadAttributeString(reader, "iconId", out m_IconId);
			// bool.TryParse accepts only "true" or "false", ignoring case and surrounding
			// whitespace. A missing attribute or a value such as "1" or "yes" fails and falls back
			// to true. On failure the out value is false, so the reset is required.
			if (bool.TryParse(reader.GetAttribute("singleInstance"), out m_SingleInstance) == false)
			{
				// We default to true.
				m_SingleInstance = true;
			}
			// On failure TryParse already leaves false, so this branch keeps the documented
			// default explicit.
			if (bool.TryParse(reader.GetAttribute("disableClose"), out m_DisableClose) == false)
			{
				// We default to false.
				m_DisableClose = false;
			}
		}
		/// <summary>
		/// Reads all XML child elements.
		/// </summary>
		/// <param name="reader">Input reader instance.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			// Children are checked in a fixed order: adapter, layout, toolbars, configuration,
			// name, description. Each one is optional, but an element out of that order is not
			// picked up by these checks.
			if (reader.IsStartElement("adapter"))
			{
				this.AdaptedType = XmlUtils.ReadRequiredAttributeString(reader, "for");
				// An empty element is consumed in one call. A non-empty adapter may hold only
				// whitespace or comments, because ReadEndElement throws XmlException when it meets
				// anything else.
				if (reader.IsEmptyElement == true)
				{
					reader.ReadStartElement("adapter");
				}
				else
				{
					reader.ReadStartElement("adapter", "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd");
					reader.ReadEndElement();
				}
			}
			if (reader.IsStartElement("layout"))
			{
				if (reader.IsEmptyElement == true)
				{
					reader.ReadStartElement("layout");
				}
				else
				{
					reader.ReadStartElement("layout");
					// Every preferredArea requires an id attribute. Ids are queued in the order
					// they appear.
					while (reader.IsStartElement("preferredArea"))
					{
						m_DefaultAreas.Enqueue(XmlUtils.ReadRequiredAttributeString(reader, "id"));
						if (reader.IsEmptyElement == true)
						{
							reader.ReadStartElement("preferredArea");
						}
						else
						{
							reader.ReadStartElement("preferredArea");
							reader.ReadEndElement();
						}
					}
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
					}
				}
			}
			if (reader.IsStartElement("toolbars"))
			{
				if (reader.IsEmptyElement == true)
				{
					reader.ReadStartElement("toolbars");
				}
				else
				{
					reader.ReadStartElement("toolbars");

					// Read all toolbar declarations.
					while (reader.IsStartElement("toolbar", "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd"))
					{
						ToolbarConfiguration toolbarCfg = new ToolbarConfiguration();
						toolbarCfg.ReadXml(reader);
						// Dictionary.Add throws ArgumentException when two toolbars resolve to the
						// same key.
						if (String.IsNullOrEmpty(toolbarCfg.Id))
						{
							m_Toolbars.Add(toolbarCfg.RefId, toolbarCfg);
						}
						else
						{
							m_Toolbars.Add(toolbarCfg.Id, toolbarCfg);
						}
					}

					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
					}
				}
			}
			if (reader.IsStartElement("configuration"))
			{
				// Attributes can be read only while the reader sits on the element itself, so they
				// are copied before ReadStartElement moves past it.
				if (reader.IsEmptyElement)
				{
					ReadConfigurationAttributesIntoBag(reader);
					reader.ReadStartElement("configuration");
				}
				else
				{
					// Read complete element so far; no type-specific parsing happens here.
					ReadConfigurationAttributesIntoBag(reader);
					// Move on to first child node
					reader.ReadStartElement("configuration");
					while (reader.IsStartElement())
					{
						// Child elements are concatenated with no wrapping root. For example, <a/>
						// followed by <b x="1"/> gives "<a/><b x=\"1\"/>".
						this.ConfigurationXml += reader.ReadOuterXml();
					}
					reader.ReadEndElement();
				}
			}
			if (reader.IsStartElement("name"))
			{
				if (reader.IsEmptyElement == true)
				{
					reader.ReadStartElement("name");
					// Should never happen, must contain user friendly name:
					m_Name = string.Empty;
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
					}
				}
				else
				{
					reader.ReadStartElement("name");
					// ReadString returns the text content and stops at the first child element or
					// end tag.
					m_Name = reader.ReadString();
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
					}
				}
			}
			if (reader.IsStartElement("description"))
			{
				if (reader.IsEmptyElement == true)
				{
					reader.ReadStartElement("description");
					m_Description = string.Empty;
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
						return;
					}
				}
				else
				{
					reader.ReadStartElement("description");
					m_Description = reader.ReadString();
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						reader.ReadEndElement();
					}
				}
			}
		}

		/// <summary>
		/// Keys are local names, so prefixes are dropped. Namespace declarations are reported as
		/// attributes too and also land in the bag. A key that is already present makes Add throw
		/// ArgumentException, including keys left over from an earlier read.
		/// </summary>
		private void ReadConfigurationAttributesIntoBag(XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				for (int i = 0; i < reader.AttributeCount; i++)
				{
					// This leaves the reader on an attribute. The caller's ReadStartElement moves
					// back to the owning element through MoveToContent.
					reader.MoveToAttribute(i);
					String name = reader.LocalName;
					String value = reader[i];
					this.ConfigurationBag.Add(name, value);
				}
			}
		}
		/// <summary>
		/// Gets the XML schema namesapce for this type.
		/// </summary>
		/// <returns></returns>
		protected override string GetXmlSchemaNamespace()
		{
			return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
		}
		/// <summary>
		/// Gets the XML type name from the <see cref="ViewConfiguration.XmlTypeName"/> class.
		/// </summary>
		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}
		/// <summary>
		/// Gets the XML element name from the <see cref="ViewConfiguration.XmlElementName"/> class.
		/// </summary>
		protected override string GetXmlElementName()
		{
			return XmlElementName;
		}
		#endregion
	}
}
