using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the configuration for an <see cref="ITableEditorColumn" />.
	/// </summary>
	[Serializable]
	[XmlRoot( XmlTypeName,
		ElementName = ColumnXmlElementName,
		Namespace = IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace,
		IsNullable = false )]
	public sealed class TableEditorColumnConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The name of the XML type.
		/// </summary>
		public const string XmlTypeName = "tableEditorColumnConfiguration";
		/// <summary>
		/// The XML element name.
		/// </summary>
		public const string ColumnXmlElementName = "column";
		/// <summary>
		/// The XML element name of the column name.
		/// </summary>
		public const string NameXmlElementName = "name";
		/// <summary>
		/// The XML element name of the column tool tip text.
		/// </summary>
		public const string TooltipXmlElementName = "tooltip";

		/// <summary>
		/// Default constructor for the de-serialization.
		/// </summary>
		public TableEditorColumnConfiguration()
		{
		}

		/// <summary>
		/// Constructor to create a column that is readonly.
		/// </summary>
		/// <param name="id">Id of the column.</param>
		/// <param name="name">Display name.</param>
		/// <param name="propertyRef">Displayed property.</param>
		public TableEditorColumnConfiguration(
			string id,
			string name,
			string propertyRef )
			: this( id, name, propertyRef, TableEditorConstants.Extensions.ColumnTypes.TextBoxColumnId )
		{
		}

		/// <summary>
		/// Constructor to create a column out of all parameters.
		/// </summary>
		/// <param name="id">The unique of the column</param>
		/// <param name="name">Display name.</param>
		/// <param name="propertyRef">Displayed property.</param>
		/// <param name="columnTypeId">The unique type Identifier of the column. The column with that type will be retrieved.</param>
		public TableEditorColumnConfiguration(
			string id,
			string name,
			string propertyRef,
			string columnTypeId )
		{
			// The arguments are checked in the order name, propertyRef, columnTypeId, id, so if
			// several are empty the exception names the first of these. The name check reports
			// "name" through the element-name constant.
			if( String.IsNullOrEmpty( name ) )
			{
				throw new StringArgumentException( NameXmlElementName );
			}

			if( String.IsNullOrEmpty( propertyRef ) )
			{
				throw new StringArgumentException( "propertyRef" );
			}

			if( String.IsNullOrEmpty( columnTypeId ) )
			{
				throw new StringArgumentException( "columnTypeId" );
			}

			if( String.IsNullOrEmpty( id ) )
			{
				throw new StringArgumentException( "id" );
			}

			// The properties are assigned only after every check passes, so a failed construction
			// never leaves a half-set object. ReadOnly stays false and ToolTipText and
			// AutoSizeMode stay null.
			this.Id = id;
			this.PropertyRef = propertyRef;
			this.TypeId = columnTypeId;
			this.Name = name;
		}

		/// <summary>
		/// Id of the column type.
		/// </summary>
		public string TypeId { get; set; }

		/// <summary>
		/// Name of the column.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Reference to a property that will be display inside the table
		/// </summary>
		public string PropertyRef { get; set; }

		/// <summary>
		/// Indicates that the item is read only.
		/// </summary>
		public bool ReadOnly { get; set; }

		/// <summary>
		/// Text that appears in the ToolTip.
		/// </summary>
		public string ToolTipText { get; set; }

		/// <summary>
		/// Defines the column size for the <see cref="ITableEditorColumn"/>.
		/// </summary>
		public string AutoSizeMode { get; set; }

		#region Xml Serialization

		/// <summary>
		/// Returns the xml namespace.
		/// </summary>
		/// <returns>Xml namespace.</returns>
		protected override String GetXmlSchemaNamespace()
		{
			return IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace;
		}

		/// <summary>
		/// Returns the xml type name.
		/// </summary>
		/// <returns>Xml type name.</returns>
		protected override String GetXmlTypeName()
		{
			return XmlTypeName;
		}

		/// <summary>
		/// Returns the xml element name.
		/// </summary>
		/// <returns>Xml element name.</returns>
		protected override String GetXmlElementName()
		{
			return ColumnXmlElementName;
		}

		/// <summary>
		/// Reads the XML attributes.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlAttributes( XmlReader reader )
		{
			// The base attributes are read first; after that these attributes overwrite anything
			// set earlier on this instance. AutoSizeMode is kept as raw text here and is not
			// checked against TableEditorColumnSizeMode.
			base.ReadXmlAttributes( reader );
			// Read attributes.
			PropertyRef = XmlUtils.ReadAttribute( reader, "propertyRef" );
			TypeId = XmlUtils.ReadAttribute( reader, "typeId" );
			AutoSizeMode = XmlUtils.ReadAttribute( reader, "autoSizeMode" );
			ReadOnly = XmlUtils.ReadAttributeAsBoolean( reader, "readOnly" );
		}

		/// <summary>
		/// Reads the XML elements.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlElements( XmlReader reader )
		{
			// The base elements are read first. After that, name must come before tooltip, because
			// each is tested once in this order and a tooltip placed before name is not picked up.
			base.ReadXmlElements( reader );
			// Name
			if( reader.IsStartElement( NameXmlElementName ) )
			{
				this.Name = XmlUtils.ReadLocalizableStringElement( NameXmlElementName, this.GetXmlSchemaNamespace(), reader );
			}
			// ToolTipText
			if( reader.IsStartElement( TooltipXmlElementName ) )
			{
				this.ToolTipText = XmlUtils.ReadLocalizableStringElement( TooltipXmlElementName, this.GetXmlSchemaNamespace(), reader );
			}
		}

		#endregion Xml Serialization
	}
}
