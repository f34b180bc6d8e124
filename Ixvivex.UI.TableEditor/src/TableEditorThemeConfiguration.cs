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
	/// Defines the configuration for an <see cref="ITableEditorRowStyle" />.
	/// </summary>
	[Serializable]
	[XmlRoot(	XmlTypeName,
						ElementName = ThemeXmlElementName,
						Namespace = IxvivexBundleSchema.Ixvivex_release_0_3_schema_BundleXSD_Namespace,
						IsNullable = false )]
	public class TableEditorThemeConfiguration : ConfigurationElement
	{

		/// <summary>
		/// The name of the XML type.
		/// </summary>
		public const string XmlTypeName = @"TableEditorThemeConfiguration";
		/// <summary>
		/// The XML element name.
		/// </summary>
		public const string ThemeXmlElementName = @"theme";
		/// <summary>
		/// The xml element name of inner style configuration
		/// </summary>
		public const string RowStyleXmlElementName = @"rowStyle";

		/// <summary>
		/// A non-empty ref attribute makes this theme a reference to another theme, and no local
		/// row styles are read for it.
		/// </summary>
		public string RefId { get; set; }

		public bool IsReference
		{
			get { return !string.IsNullOrEmpty( RefId ); }
		}

		/// <summary>
		/// Returns the collection of all table row style configurations.
		/// </summary>
		public IList<TableEditorRowStyleConfiguration> RowStyleConfigurations
		{
			get
			{
				if( m_RowStyleConfigurations == null )
				{
					m_RowStyleConfigurations = new List<TableEditorRowStyleConfiguration>();
				}

				return m_RowStyleConfigurations;
			}
		}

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
			return ThemeXmlElementName;
		}

		/// <summary>
		/// Reads the XML attributes.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlAttributes( XmlReader reader )
		{
			// ref is read before base attributes, because its value decides whether the base
			// attributes are read at all.
			this.RefId = XmlUtils.ReadAttribute( reader, "ref" );

			if( !IsReference )
			{
				base.ReadXmlAttributes( reader );
			}
		}

		/// <summary>
		/// Reads the XML elements.
		/// </summary>
		/// <param name="reader">The xml reader.</param>
		protected override void ReadXmlElements( XmlReader reader )
		{

			// For a reference the child elements are skipped here. Any rowStyle children of a
			// referencing theme are left to the caller's reader handling.
			if ( IsReference )
				return;

			// This loop consumes consecutive rowStyle elements in document order and stops at the
			// first sibling with another name. Each child must be fully consumed by ReadXml, or
			// the loop would not move forward.
			while( reader.IsStartElement( RowStyleXmlElementName ) )
			{
				var configuration = new TableEditorRowStyleConfiguration();
				configuration.ReadXml( reader );
				RowStyleConfigurations.Add( configuration );
			}
		}

		#endregion Xml Serialization

		private IList<TableEditorRowStyleConfiguration> m_RowStyleConfigurations;
	}
}
