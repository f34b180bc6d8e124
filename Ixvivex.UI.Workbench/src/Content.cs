/*
 * Base class for workbench layout content that serializes to a single element. Subclasses name the
 * element and the content type. WriteXml writes the start tag, the attributes and the end tag,
 * while ReadXml only reads attributes from the reader's current node.
 */
namespace Ixvivex.UI.Workbench {
  using System.Xml;
  using System.Xml.Schema;
  using Ixvivex.Core.Utilities;

  public abstract class Content {

    public abstract string XmlElementName { get; }

    public abstract string ContentType { get; }

    protected abstract void ReadXmlAttributes(XmlReader reader);

    public virtual XmlSchema GetSchema() {
      return null;
    }

    protected virtual void WriteXmlAttributes(XmlWriter writer) {
      // Any override that calls this base method gets the "type" attribute ahead of its own
      // attributes.
      writer.WriteRequiredAttributeString("type", this.ContentType);
    }

    public virtual void ReadXml(XmlReader reader) {
      this.ReadXmlAttributes(reader);
    }

    public virtual void WriteXml(XmlWriter writer) {
      writer.WriteStartElement(this.XmlElementName);
      this.WriteXmlAttributes(writer);
      writer.WriteEndElement();
    }
  }
}
