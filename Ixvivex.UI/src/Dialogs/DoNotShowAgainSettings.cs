/*
 * Keeps the decision remembered for each context string as a map to DecisionRequestResult. It
 * persists that map through the XmlSerializable hooks as a list of item elements with context and
 * decision attributes. Reading adds to the existing map, so it needs an empty one to avoid
 * duplicate keys. Writing emits one item per entry in dictionary order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

using System.Xml;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.Xml.Serialization;

namespace Ixvivex.UI.Dialogs {

	[Serializable]
	[XmlRoot( XmlElementName, DataType = XmlTypeName, IsNullable = false )]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class DoNotShowAgainSettings : XmlSerializable {
		/// <summary>
		/// Created on first access through Settings; all reads and writes go through that property,
		/// so they never see null.
		/// </summary>
		private Dictionary<string, DecisionRequestResult> m_Settings;

		public const string XmlTypeName = "DoNotShowAgain";

		public const string XmlElementName = "doNotShowAgain";

		public IDictionary<string, DecisionRequestResult> Settings {
			get { return m_Settings ?? ( m_Settings = new Dictionary<string, DecisionRequestResult>() ); }
		}

		/// <summary>
		/// <see cref="XmlSerializable">Makes any necessary implementation to deserialize the XML contents of this instance.</see>
		/// </summary>
		protected override void ReadXmlElements( XmlReader reader ) {
			base.ReadXmlElements( reader );

			reader.MoveToContent();

			// Stops at the first node that is not an item start element and leaves it for the
			// caller.
			while ( reader.IsStartElement( "item" ) ) {

				var context = XmlUtils.ReadRequiredAttributeString( reader, "context" );
				var decision = XmlUtils.ReadRequiredAttributeString( reader, "decision" );


				// Enum.Parse throws for a decision name not defined in DecisionRequestResult, and
				// Add throws if the same context appears twice.
				Settings.Add( context, ( DecisionRequestResult ) Enum.Parse( typeof( DecisionRequestResult ), decision ) );

				// Read before ReadStartElement moves past the start tag; an empty item has no end
				// tag to consume.
				var isEmptyElement = reader.IsEmptyElement;
				reader.ReadStartElement( "item" );
				if ( !isEmptyElement ) {
					reader.ReadEndElement();
				}
			}
		}

		/// <summary>
		/// <see cref="XmlSerializable">Makes any necessary implementation to serialize the XML contents of this instance.</see>
		/// </summary>
		protected override void WriteXmlElements( XmlWriter writer ) {
			base.WriteXmlElements( writer );

			foreach ( var kvp in Settings ) {
				writer.WriteStartElement( "item" );
				XmlUtils.WriteRequiredAttributeString( writer, "context", kvp.Key );
				// Writes the enum name, the same form Enum.Parse expects when reading it back.
				XmlUtils.WriteRequiredAttributeString( writer, "decision", Enum.GetName( typeof( DecisionRequestResult ), kvp.Value ) );
				writer.WriteEndElement();
			}
		}

		protected override string GetXmlSchemaNamespace() {
			return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
		}

		protected override string GetXmlTypeName() {
			return XmlTypeName;
		}

		protected override string GetXmlElementName() {
			return XmlElementName;
		}

		/// <summary>
		/// <see cref="XmlSerializable">Validates this instance according to the rules of the XML schema.</see>
		/// </summary>
		/// <returns>The schema to use.</returns>
		protected override System.Xml.Schema.XmlSchema GetXmlSchema() {
			throw new NotImplementedException();
		}
	}
}
