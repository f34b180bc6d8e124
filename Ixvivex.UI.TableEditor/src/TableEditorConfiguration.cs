using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the configuration for an <see cref="ITableEditor" />.
	/// </summary>
	[Serializable]
	[XmlRoot(	XmlElementName,
						DataType = XmlTypeName,
						Namespace = IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace,
						IsNullable = false )]
	public class TableEditorConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The name of the XML element.
		/// </summary>
		public const string XmlElementName = "tableEditorConfiguration";
		/// <summary>
		/// The name of the XML type.
		/// </summary>
		public const string XmlTypeName = "TableEditorConfiguration";
		/// <summary>
		/// The name of the XML schema resource.
		/// </summary>
		public const string XmlSchemaResource = "";

		/// <summary>
		/// Gets or sets a value indicating whether [allow user to edit table].
		/// </summary>
		/// <value>
		/// <c>true</c> if [allow user to edit table]; otherwise, <c>false</c>.
		/// </value>
		public bool AllowUserToEditTable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [allow user to sort columns].
		/// </summary>
		/// <value>
		/// <c>true</c> if [allow user to sort columns]; otherwise, <c>false</c>.
		/// </value>
		public bool AllowUserToSortColumns { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [allow user to resize columns].
		/// </summary>
		/// <value>
		/// <c>true</c> if [allow user to resize columns]; otherwise, <c>false</c>.
		/// </value>
		public bool AllowUserToResizeColumns { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [allow user to order columns].
		/// </summary>
		/// <value>
		/// <c>true</c> if [allow user to order columns]; otherwise, <c>false</c>.
		/// </value>
		public bool AllowUserToOrderColumns { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [multi select].
		/// </summary>
		/// <value>
		/// <c>true</c> if [multi select]; otherwise, <c>false</c>.
		/// </value>
		public bool MultiSelect { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [row header visible].
		/// </summary>
		/// <value>
		/// <c>true</c> if [row header visible]; otherwise, <c>false</c>.
		/// </value>
		public bool RowHeaderVisible
		{
			// The backing field starts as true, so the row header is shown until something sets it
			// otherwise.
			get { return m_RowHeaderVisible; }
			set { m_RowHeaderVisible = value; }
		}

		/// <summary>
		/// Returns the list of columns.
		/// </summary>
		/// <returns>ColumnList.</returns>
		public IList<TableEditorColumnConfiguration> Columns
		{
			get
			{
				// The list is created on first access, so Columns never returns null, and XML
				// reading can add to it directly.
				if( m_Columns == null )
				{
					m_Columns = new List<TableEditorColumnConfiguration>();
				}

				return m_Columns;
			}
		}

		/// <summary>
		/// Gets or sets the theme configuration.
		/// </summary>
		public TableEditorThemeConfiguration Theme
		{
			get { return m_Theme; }
			set { m_Theme = value;  }
		}

		#region Xml Serialization

		/// <summary>
		/// Returns the XML schema namespace.
		/// </summary>
		/// <returns>The XML schema name.</returns>
		protected override String GetXmlSchemaNamespace()
		{
			return IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace;
		}

		/// <summary>
		/// Returns the XML type name.
		/// </summary>
		/// <returns>The XML type name.</returns>
		protected override String GetXmlTypeName()
		{
			return XmlTypeName;
		}

		/// <summary>
		/// Returns the XML element name.
		/// </summary>
		/// <returns>Xml element name.</returns>
		protected override String GetXmlElementName()
		{
			return XmlElementName;
		}

		/// <summary>
		/// Overwrites the base class version.
		/// Reads all attributes from the <see cref="XmlReader" />.
		/// </summary>
		/// <param name="reader">The XmlReader to read from.</param>
		protected override void ReadXmlAttributes( XmlReader reader )
		{
			base.ReadXmlAttributes( reader );
			this.AllowUserToEditTable = XmlUtils.ReadAttributeAsBoolean( reader, "allowUserToEditTable" );
			this.AllowUserToOrderColumns = XmlUtils.ReadAttributeAsBoolean( reader, "allowUserToOrderColumns" );
			this.AllowUserToResizeColumns = XmlUtils.ReadAttributeAsBoolean( reader, "allowUserToResizeColumns" );
			this.AllowUserToSortColumns = XmlUtils.ReadAttributeAsBoolean( reader, "allowUserToSortColumns" );
			this.MultiSelect = XmlUtils.ReadAttributeAsBoolean( reader, "multiSelect" );
			// This read assigns whatever ReadAttributeAsBoolean returns, so a missing
			// rowHeaderVisible attribute may replace the default of true.
			this.RowHeaderVisible = XmlUtils.ReadAttributeAsBoolean( reader, "rowHeaderVisible" );
		}

		/// <summary>
		/// Overwrites the base class version.
		/// Reads all elements from the <see cref="XmlReader" /> and adds the found items into their corresponding collections.
		/// </summary>
		/// <param name="reader">The XmlReader to read from.</param>
		protected override void ReadXmlElements( XmlReader reader )
		{
			base.ReadXmlElements( reader );

			// Read the start of the 'columns' element.
			if( reader.IsStartElement( "columns" ) )
			{
				// Columns are only read when a columns element comes next. They are appended to
				// the existing list, so reading twice into the same instance adds duplicate
				// columns.
				XmlUtils.ReadElementsIntoList( reader, "columns", "column", Columns );
			}

			// read the theme configuration
			if( reader.MoveToContent() == XmlNodeType.Element && reader.Name == TableEditorThemeConfiguration.ThemeXmlElementName )
			{
				// A new theme object replaces any earlier one, so the theme from the last read
				// always wins.
				m_Theme = new TableEditorThemeConfiguration();
				m_Theme.ReadXml( reader );
			}
		}

		#endregion XmlSerializable Overwrites


		#region Private Members
		/// <summary>
		/// internal member to control the default location of the row header
		/// </summary>
		private bool m_RowHeaderVisible = true;
		private IList<TableEditorColumnConfiguration> m_Columns;
		private TableEditorThemeConfiguration m_Theme;		
		#endregion		
	}
}
