/*
 * Describes an entry for creating a new item. The icon and command ids come from attributes. Name,
 * description and category come from optional child elements that are read in that fixed order.
 * ToString returns the name for display.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Xml;
  using System.Xml.Schema;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Utilities;

  public class NewItemConfiguration : ConfigurationElement {

    public const string XmlElementName = "newItem";
    public const string XmlTypeName = "NewItemConfiguration";
    public const string XmlSchemaNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

    public NewItemConfiguration() {

    }

    public NewItemConfiguration(string id)
      : base(id) {
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public string IconId { get; set; }
    public string Category { get; set; }
    public string CommandId { get; set; }

    protected override void ReadXmlAttributes(XmlReader reader) {
      base.ReadXmlAttributes(reader);
      // GetAttribute returns null for an absent attribute and leaves the reader in place.
      this.IconId = reader.GetAttribute("iconId");
      this.CommandId = reader.GetAttribute("commandId");
    }

    /// <summary>
    /// Children are matched only in the order name, description, category, and each match consumes
    /// its element. If description comes before name, the name check fails, description is read,
    /// and the name element is left unread here.
    /// </summary>
    protected override void ReadXmlElements(System.Xml.XmlReader reader) {
      if (reader.IsStartElement("name")) {
        // An empty element such as "<name/>" has no end tag. ReadStartElement alone consumes it,
        // and Name becomes the empty string rather than staying null.
        if (reader.IsEmptyElement) {
          reader.ReadStartElement("name");
          this.Name = string.Empty;
        } else {
          reader.ReadStartElement("name");
          // ReadString takes the text content, and ReadEndElement then consumes the closing tag so
          // the next check sees the following sibling.
          this.Name = reader.ReadString();
          reader.ReadEndElement();
        }
      }
      if (reader.IsStartElement("description")) {
        if (reader.IsEmptyElement) {
          reader.ReadStartElement("description");
          this.Description = string.Empty;
        } else {
          reader.ReadStartElement("description");
          this.Description = reader.ReadString();
          reader.ReadEndElement();
        }
      }
      if (reader.IsStartElement("category")) {
        if (reader.IsEmptyElement) {
          reader.ReadStartElement("category");
          this.Category = string.Empty;
        } else {
          reader.ReadStartElement("category");
          this.Category = reader.ReadString();
          reader.ReadEndElement();
        }
      }
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      base.WriteXmlAttributes(writer);
      writer.WriteAttribute("iconId", this.IconId);
      writer.WriteAttribute("commandId", this.CommandId);
      throw new NotImplementedException("TODO also write Elements.");
    }

    protected override string GetXmlSchemaNamespace() {
      return XmlSchemaNamespace;
    }

    protected override string GetXmlTypeName() {
      return XmlTypeName;
    }

    protected override string GetXmlElementName() {
      return XmlElementName;
    }

    protected override XmlSchema GetXmlSchema() {
      throw new NotImplementedException();
    }

    public override string ToString() {
      // Returns null when no name element was read.
      return Name;
    }
  }
}
