/*
 * Parses a fragment of propertyFilterConfiguration elements into configuration objects, validating
 * it against two schemas loaded from assembly resources. Each root element supplies the id, name,
 * description, provider class and IgnoreClassProperties flag through its attributes. Its filter
 * child becomes a tree of PropertyDescriptor filters through ReadFilter, which dispatches on the
 * xsi:type attribute and recurses through ReadChildFilters for the logical filters. Parsing runs
 * inside the constructor that takes XML, so the protected virtual hooks run before a derived
 * class's constructor body.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.UI.WinForms.DataBinding.PropertyFilters;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.DataBinding.Internal
{
	public class PropertyFilterConfigurationReader
    {
        private readonly IUndoRedoManager m_UndoRedoManager;

		/// <summary>
		/// Nothing is parsed, so FilterConfigurations starts empty.
		/// </summary>
		public PropertyFilterConfigurationReader(IUndoRedoManager undoRedoManager)
		{
		    m_UndoRedoManager = undoRedoManager;
		}

        public PropertyFilterConfigurationReader(string xml, IUndoRedoManager undoRedoManager)
		{
            m_UndoRedoManager = undoRedoManager;
			ReadXml(xml);
		}

		public IList<IPropertyFilterConfiguration> FilterConfigurations
		{
			get { return m_FilterConfigurations; }
		}
	
		/// <summary>
		/// Each loop pass expects the reader to be on a root element whose next node is its filter
		/// element. A pass that ends without an id or a filter throws ArgumentException quoting the
		/// whole fragment, which stops the read and keeps the configurations already added.
		/// </summary>
		private void ReadXml(string xml)
		{
			XmlReaderSettings settings = XmlUtils.CreateFragmentReaderSettings(GetSchemasForConfiguration());
			// With a null resolver, external resources referenced from the fragment are not
			// fetched.
			settings.XmlResolver = null;

			XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

			while (reader.Read()) {
				IPropertyFilterConfiguration propertyFilterConfiguration = new PropertyFilterConfiguration();
				// Get Root element attributes
				if (reader.Name == GetRootElementName()) {
					ReadRootElementAttributes(reader, propertyFilterConfiguration);
				}
				// Moves from the root element to its first child, which must be the filter element
				// for FilterConfiguration to be set.
				reader.Read();
				if (reader.Name == FilterElementName) {
					propertyFilterConfiguration.FilterConfiguration = ReadFilter(reader, null);
				}
				if (propertyFilterConfiguration.Id == null) {
					throw new ArgumentException(
						"The provided xml fragments does not describe a valid PropertyFilterConfiguration. Id is null." +
						" XML fragment: " + xml);
				}
				if (propertyFilterConfiguration.FilterConfiguration == null) {
					throw new ArgumentException(
						"The provided xml fragments does not describe a valid PropertyFilterConfiguration. FilterConfiguration is null." +
						" XML fragment: " + xml);
				}

				FilterConfigurations.Add(propertyFilterConfiguration);
			}
		}

		/// <summary>
		/// Returns null without moving the reader when it is not on an element. Otherwise it builds
		/// one filter chosen by the xsi:type value, and the trailing Read steps past the filter's
		/// end. The attribute is matched by qualified name, so the prefix must literally be xsi. A
		/// missing or unknown value throws InvalidOperationException.
		/// </summary>
		protected IFilter<PropertyDescriptor> ReadFilter(XmlReader reader, IFilter<PropertyDescriptor> parent)
		{
			IFilter<PropertyDescriptor> result = null;
			// ignore everything that is not an elemnt
			if (reader.NodeType == XmlNodeType.Element) {
				string attrib = reader.GetAttribute(ElementTypeSelectorAttribute);
				switch (attrib) {
					case LogicalAndFilterName:
						{
							result = new LogicalAnd<PropertyDescriptor>();
							ReadChildFilters(reader, result);
						}
						break;
					case LogicalOrFilterName:
						{
							result = new LogicalOr<PropertyDescriptor>();
							ReadChildFilters(reader, result);
						}
						break;
					case LogicalNotFilterName:
						{
							result = new LogicalNot<PropertyDescriptor>();
							ReadChildFilters(reader, result);
						}
						break;
					case NameFilterName:
						{
							// Example: a single child Foo gives NameFilter(Foo, Foo, ...), and
							// children Foo then Bar give NameFilter(Foo, Bar, ...).
							bool withUndo = ReadStartUndoTransaction(reader);
							reader.Read();
							// one or two elements
							string propertyName = reader.ReadElementContentAsString();
							if (reader.IsStartElement()) {
								result = new NameFilter(propertyName, reader.ReadElementContentAsString(), m_UndoRedoManager, withUndo);
							} else {
								result = new NameFilter(propertyName, propertyName, m_UndoRedoManager, withUndo);
							}
						}
						break;
					case IsBrowsableFilterName:
						{
							// Each leaf filter reads one child element holding its single value.
							reader.Read();
							result = new IsBrowsableFilter(reader.ReadElementContentAsBoolean());
						}
						break;
					case DescriptionFilterName:
						{
							reader.Read();
							result = new DescriptionFilter(reader.ReadElementContentAsString());
						}
						break;
					case DisplayNameFilterName:
						{
							reader.Read();
							result = new DisplayNameFilter(reader.ReadElementContentAsString());
						}
						break;
					case IsReadOnlyFilterName:
						{
							reader.Read();
							result = new IsReadOnlyFilter(reader.ReadElementContentAsBoolean());
						}
						break;
					case PropertyTypeFilterName:
						{
							reader.Read();
							// Type.GetType returns null for a name it cannot resolve, and the
							// filter then receives null.
							result = new PropertyTypeFilter(Type.GetType(reader.ReadElementContentAsString()));
						}
						break;
					case HasAttributeFilterName:
						{
							reader.Read();
							result = new HasAttributeFilter(reader.ReadElementContentAsString());
						}
						break;
					default:
						throw new InvalidOperationException(string.Format("Detected unknown filter type: {0}",
																		  reader.GetAttribute(ElementTypeSelectorAttribute)));
				}
				reader.Read();
			}
			return result;
		}

		/// <summary>
		/// A missing or unparsable withUndo attribute counts as true. Boolean.TryParse ignores
		/// case, so False gives false but no gives true.
		/// </summary>
		private static bool ReadStartUndoTransaction(XmlReader reader)
		{
			bool withUndo;
			if (!Boolean.TryParse(reader.GetAttribute("withUndo"), out withUndo)) {
				withUndo = true;
			}
			return withUndo;
		}

		/// <summary>
		/// Steps into the composite and adds child filters until the reader reaches an end element,
		/// normally the composite's own closing tag. The cast requires the filter to implement
		/// ICompositeFilter, or an InvalidCastException follows. The return value is the last child
		/// read, and ReadFilter ignores it.
		/// </summary>
		protected IFilter<PropertyDescriptor> ReadChildFilters(XmlReader reader, IFilter<PropertyDescriptor> filter)
		{
			reader.Read();
			IFilter<PropertyDescriptor> childFilter;
			do {
				childFilter = ReadFilter(reader, filter);
				((ICompositeFilter<PropertyDescriptor>) filter).Filters.Add(childFilter);
			} while (reader.NodeType != XmlNodeType.EndElement);
			return childFilter;
		}

		#region Overridable protected methods to allow inheritance

		/// <summary>
		/// Override to validate against other schemas; both are loaded from embedded resources of
		/// the assemblies that hold the two named types.
		/// </summary>
		protected virtual XmlSchema[] GetSchemasForConfiguration()
		{
			return new[]
				{ 
					XmlUtils.GetSchema(typeof (IBundle).Assembly, GlobalizationSchemaResourcePath),
					XmlUtils.GetSchema(typeof(IPropertyFilterConfiguration).Assembly, FilterConfigurationSchemaResourcePath)
				};
		}

		protected virtual string GetRootElementName()
		{
			return RootElementName;
		}

		/// <summary>
		/// An absent implementation attribute selects FilterTypeDescriptionProvider.
		/// IgnoreClassProperties is true when its attribute is absent or empty; otherwise
		/// Convert.ToBoolean decides, so false gives false and a non-boolean string throws
		/// FormatException.
		/// </summary>
		protected virtual void ReadRootElementAttributes(XmlReader xmlReader, IPropertyFilterConfiguration configuration)
		{
			configuration.Name = xmlReader.GetAttribute(NameAttributeName);
			configuration.Description = xmlReader.GetAttribute(DescriptionAttributeName);
			configuration.Id = xmlReader.GetAttribute(IdAttributeName);                
			string strImplementation = xmlReader.GetAttribute(ImplementingClassAttributeName);
			configuration.ImplementingClass = (strImplementation == null) ? typeof (FilterTypeDescriptionProvider) : Type.GetType(strImplementation);
			string ignoreClassProperties = XmlUtils.ReadOptionalAttributeString(xmlReader, IgnoreClassPropertiesAttributeName);
			configuration.IgnoreClassProperties = (string.IsNullOrEmpty(ignoreClassProperties) || Convert.ToBoolean(ignoreClassProperties));
		}

		#endregion

		private readonly IList<IPropertyFilterConfiguration> m_FilterConfigurations = new List<IPropertyFilterConfiguration>();

		public const string FilterConfigurationSchemaResourcePath = "Ixvivex.UI.WinForms.DataBinding.Schemas.PropertyFilterConfigurationElement.xsd";
		public const string GlobalizationSchemaResourcePath = "Ixvivex.Core.Runtime.Schemas.Globalization.xsd";

		public const string RootElementName = "propertyFilterConfiguration";
		public const string FilterElementName = "filter";
		public const string NameAttributeName = "name";
		public const string DescriptionAttributeName = "description";
		public const string IdAttributeName = "id";
		public const string ImplementingClassAttributeName = "implementation";
        public const string IgnoreClassPropertiesAttributeName = "ignoreClassProperties";
		public const string ElementTypeSelectorAttribute = "xsi:type";
		public const string LogicalAndFilterName = "LogicalAnd";
		public const string LogicalOrFilterName = "LogicalOr";
		public const string LogicalNotFilterName = "LogicalNot";
		public const string IsBrowsableFilterName = "IsBrowsableFilter";
		public const string NameFilterName = "NameFilter";
		public const string DescriptionFilterName = "DescriptionFilter";
		public const string DisplayNameFilterName = "DisplayNameFilter";
		public const string IsReadOnlyFilterName = "IsReadOnlyFilter";
		public const string PropertyTypeFilterName = "PropertyTypeFilter";
		public const string HasAttributeFilterName = "HasAttributeFilter";
	}
}
