/*
 * Holds mutable settings for an NHibernate store: provider, connection string, display and
 * internal names, description, database kind and tag. It reads and writes these as XML attributes
 * after the base identifiable attributes. FromFile builds one for a database file, and Clone
 * copies it. Both constructors start DatabaseKind at "Project".
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Configuration details for NHibernate store providers. All properties are mutable to allow object reuse by object pooling.
	/// </summary>
	[Serializable]
	[XmlRoot( XmlElementName, DataType = XmlTypeName, Namespace = RuntimeBundle.XmlSchemaNamespace )]
	public sealed class NHibernateStoreConfiguration : XmlSerializableIdentifiable, ICloneable
	{
		#region Constants

		/// <summary>
		/// Set by both constructors and kept unless FromFile, a setter or XML reading assigns
		/// another value.
		/// </summary>
		public const string DefaultDatabaseKind = "Project";
		public const string XmlElementName = "nhibernateStoreConfiguration";
		public const string XmlTypeName = "NHibernateStoreConfiguration";

		#endregion

		#region Static API

		public static NHibernateStoreConfiguration FromFile( FileInfo fileInfo, string storeProvider, string connectionString, string databaseKind )
		{
			// fileInfo.Name already has no directory part, so GetFileName leaves it as it is. For
			// example, "plant.fdb" gives InternalName "plant.fdb" and Name "plant".
			string fileName = Path.GetFileName( fileInfo.Name );
			// Each call creates its id from a new Guid in "N" format, 32 hex digits without
			// dashes, so two configurations made for the same file get different ids.
			var configuration = new NHibernateStoreConfiguration( Guid.NewGuid().ToString( "N" ) )
								{
									InternalName = fileName,
									Name = Path.GetFileNameWithoutExtension( fileName ),
									ConnectionString = connectionString,
									StoreProvider = storeProvider,
									Tag = "default",
									DatabaseKind = databaseKind
								};

			return configuration;
		}

		#endregion

		#region Constructors

		public NHibernateStoreConfiguration()
		{
			DatabaseKind = DefaultDatabaseKind;
		}

		public NHibernateStoreConfiguration( string id )
			: base( id )
		{
			DatabaseKind = DefaultDatabaseKind;
		}

		#endregion

		#region Public API


		#region Implementation of IReadOnlyRuntimePart

		public string StoreProvider { get; set; }

		public string ConnectionString { get; set; }

		/// <summary>
		/// 	Gets a name. This name can be used to describe the represented store in a user interface.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 	Gets the store internal name.
		/// </summary>
		public string InternalName { get; set; }

		public string Description { get; set; }

		public string DatabaseKind { get; set; }

		public string Tag { get; set; }

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public object Clone()
		{
			// Shallow copy. Every property declared here is an immutable string, so setting a
			// property on the copy leaves the original unchanged.
			return MemberwiseClone();
		}

		#endregion

		public override string ToString()
		{
			// Display form such as "plant @ <connection string>"; a null Name or ConnectionString
			// prints as empty.
			return Name + " @ " + ConnectionString;
		}

		#endregion

		#region IXmlSerializable implementation

		protected override string GetXmlElementName()
		{
			return XmlElementName;
		}

		protected override XmlSchema GetXmlSchema()
		{
			// No XML schema is provided for this element.
			return null;
		}

		protected override string GetXmlSchemaNamespace()
		{
			return RuntimeBundle.XmlSchemaNamespace;
		}

		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}

		protected override void ReadXmlAttributes( XmlReader reader )
		{
			// The base attributes are read first, and WriteXmlAttributes writes them first as
			// well.
			base.ReadXmlAttributes( reader );
			// The attribute names here must match WriteXmlAttributes exactly. For example,
			// StoreProvider is stored as "nhibernateStoreProvider"; a renamed key stops saved
			// files from loading back.
			StoreProvider = reader.ReadRequiredAttributeString( "nhibernateStoreProvider" );
			ConnectionString = reader.ReadRequiredAttributeString( "connectionString" );
			Tag = reader.ReadRequiredAttributeString( "tag" );
			Name = reader.ReadRequiredAttributeString( "name" );
			// Description and database kind are the optional pair and match the two
			// TryWriteAttributeString calls on write.
			Description = reader.ReadOptionalAttributeString( "description" );
			DatabaseKind = reader.ReadOptionalAttributeString( "databaseKind" );
		}

		protected override void WriteXmlAttributes( XmlWriter writer )
		{
			base.WriteXmlAttributes( writer );
			// The four required attributes are written in the same order they are read.
			writer.WriteRequiredAttributeString( "nhibernateStoreProvider", StoreProvider );
			writer.WriteRequiredAttributeString( "connectionString", ConnectionString );
			writer.WriteRequiredAttributeString( "tag", Tag );
			writer.WriteRequiredAttributeString( "name", Name );
			writer.TryWriteAttributeString( "description", Description );
			writer.TryWriteAttributeString( "databaseKind", DatabaseKind );
		}

		#endregion
	}
}
