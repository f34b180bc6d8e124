/*
 * Holds the id of a "content" configuration element. Reading takes only the "id" attribute from
 * the reader's current element.
 */
namespace Ixvivex.UI.Workbench {
  using Ixvivex.Core.Utilities;
  using System;
  using System.Xml;
  using System.Xml.Schema;
  using Ixvivex.Core.Runtime;

  public class ContentConfiguration : ITypedXmlSerializable {
    private string m_Id;

    public ContentConfiguration() {

    }

    public ContentConfiguration(XmlReader reader) {
      // The reader must already be positioned on the element whose id is wanted.
      ReadXml(reader);
    }

    public string Id {
      get {
        return m_Id;
      }
    }

    public string XmlElementName {
      get {
        return "content";
      }
    }

    public string XmlSchemaNamespace {
      get { throw new NotImplementedException(); }
    }

    public string XmlTypeName {
      get {
        return "ContentConfiguration";
      }
    }

    public XmlSchema GetSchema() {
      throw new NotImplementedException();
    }

    public void ReadXml(XmlReader reader) {
      // GetAttribute does not move the reader, and it returns null when the attribute is absent.
      // In that case Id stays null.
      m_Id = reader.GetAttribute("id");
    }

    public void WriteXml(XmlWriter writer) {
      throw new NotImplementedException();
    }
  }
}
