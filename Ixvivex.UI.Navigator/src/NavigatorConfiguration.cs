using System;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Navigator
{
	/// <summary>
	/// Defaults come from the parameterless constructor and are then filled by reading XML, so the
	/// class must stay constructible without arguments.
	/// </summary>
	[Serializable]
	[XmlRoot(XmlElementName, DataType=XmlTypeName, Namespace="http://www.bundles.example/release/0.3/schemas/Bundle.xsd", IsNullable=false)]
	public class NavigatorConfiguration : ConfigurationElement
	{
		#region Fields
		// configurables properties:
		private DecoratorSet	m_HierarchyDecoratorSet;				// configures the decorator set used in TreeView
		private string			m_Name;									// configures the navigator name
		private string			m_NavigatorImplementationId;			// configures the navigator implementation id
		private bool			m_RegisterSelectionProvider;			// configures if the navigator provides selection
		private bool			m_NoImages;								// configures if the navigator shows no images
		private bool			m_NoNodeToolTips;						// configures if the navigator shows no node tooltips

		public const string XmlElementName = "navigatorConfiguration";
		public const string XmlTypeName = "NavigatorConfiguration";
		/// <summary>
		/// Embedded resource name of the schema; it must match the resource's actual path in the
		/// assembly.
		/// </summary>
		public const string XmlSchemaResource = "Ixvivex.UI.Navigator.Schemas.NavigatorConfiguration.xsd";
		#endregion

		#region Constructors
		public NavigatorConfiguration()
		{ }

		/// <summary>
		/// Name, NoImages and NoNodeToolTips are not set by this constructor and keep their
		/// defaults, null and false, until XML is read.
		/// </summary>
		public NavigatorConfiguration(string id, string	navigatorTypeId, DecoratorSet hierarchyDecoratorSet) : base(id)
		{
			this.m_HierarchyDecoratorSet	= hierarchyDecoratorSet;
			this.m_NavigatorImplementationId	= navigatorTypeId;
		}

		/// <summary>
		/// Same as the constructor above, plus the selection flag; Name still stays null.
		/// </summary>
		public NavigatorConfiguration(string id, string navigatorTypeId, DecoratorSet hierarchyDecoratorSet, bool registerSelectionProvider) : base(id)
		{
			this.m_HierarchyDecoratorSet	= hierarchyDecoratorSet;
			this.m_NavigatorImplementationId	= navigatorTypeId;
			this.m_RegisterSelectionProvider	= registerSelectionProvider;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the hierarchy decorator set.
		/// </summary>
		/// <value>The hierarchy decorator set.</value>
		public DecoratorSet HierarchyDecoratorSet
		{
			get { return this.m_HierarchyDecoratorSet; }
		}

		/// <summary>
		/// Gets the name of this navigator instance.
		/// </summary>
		/// <value>The name of the navigator instance.</value>
		public string Name
		{
			get { return this.m_Name; }
		}

		/// <summary>
		/// Gets the navigator implementation id.
		/// </summary>
		/// <value>The navigator implementation id.</value>
		public string NavigatorImplementationId
		{
			get { return this.m_NavigatorImplementationId; }
		}

		/// <summary>
		/// Gets the value indicating if instances from this configuration will 
		/// provide selection, i.e. it have to be registered as <see cref="ISelectionProvider"/>.
		/// </summary>
		/// <value><see langword="true"/> if instances from this configuration will provide selection;  <see langword="false"/> otherwise .</value>
		public bool RegisterSelectionProvider
		{
			get { return this.m_RegisterSelectionProvider; }
		}

		public bool NoImages
		{
			get { return this.m_NoImages; }
		}
		
		public bool NoNodeToolTips
		{
			get { return this.m_NoNodeToolTips; }
		}

		#endregion

		#region IConfigurationElement Members

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// The base attributes, including the id that ToString returns, are read before the
			// navigator-specific ones.
			base.ReadXmlAttributes(reader);

			this.m_Name							= XmlUtils.ReadAttribute(reader, "name");
			this.m_NavigatorImplementationId		= XmlUtils.ReadAttribute(reader, "navigatorImplementationId");
			// The XML attribute is named providesSelection, while the property it fills is
			// RegisterSelectionProvider.
			this.m_RegisterSelectionProvider	= XmlUtils.ReadAttributeAsBoolean(reader, "providesSelection");
			this.m_NoImages						= XmlUtils.ReadAttributeAsBoolean(reader, "noImages");
			this.m_NoNodeToolTips						= XmlUtils.ReadAttributeAsBoolean(reader, "noNodeToolTips");
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			// A fresh empty decorator set is always created here, even when no decoratorSet
			// element follows, so the property is not null after reading XML.
			this.m_HierarchyDecoratorSet = new DecoratorSet();
			// Only a decoratorSet element at the current content position is read; any other
			// element leaves the set empty.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "decoratorSet")
			{
				this.m_HierarchyDecoratorSet.ReadXml(reader);
			}
		}

		protected override string GetXmlSchemaNamespace()
		{
			// This must stay equal to the Namespace in the XmlRoot attribute above, or schema
			// lookup and root element matching would disagree.
			return "http://www.bundles.example/release/0.3/schemas/Bundle.xsd";
		}

		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}

		protected override string GetXmlElementName()
		{
			return XmlElementName;
		}
		#endregion

		#region object Overrides
		/// <summary>
		/// Returns the id from the base class rather than Name, because Name may be null when built
		/// in code.
		/// </summary>
		public override string ToString()
		{
			return this.Id;
		}
		#endregion
	}
}
