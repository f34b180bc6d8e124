/*
 * A named layout area that writes itself as an "area" element. The element carries the "type"
 * attribute from the Content base and then a "name" attribute, and each entry of the Contents
 * sequence is written as a nested element inside it. Reading restores only the name attribute from
 * the reader's current element. Subclasses supply the children through Contents.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Collections.Generic;
  using System.Xml;
  using System.Xml.Schema;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Utilities;
  using Ixvivex.Core.Utilities.Expressions;

  public abstract class Area : Content {
    private string m_Name;

    public Area() {
    }

    public Area(XmlReader reader) {
      this.ReadXml(reader);
    }

    public Area(string name) {
      this.m_Name = name;
    }

    public string Name {
      get {
        return this.m_Name;
      }
      protected set {
        this.m_Name = value;
      }
    }

    public override string XmlElementName {
      get {
        return "area";
      }
    }

    [HierarchyDecorator("contents2Area")]
    public abstract IEnumerable<Content> Contents { get; }

    public override XmlSchema GetSchema() {
      throw new NotImplementedException();
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      // Overwrites any name passed to the constructor with whatever the "name" attribute yields.
      // The base "type" attribute is not read back here.
      this.m_Name = reader.ReadAttribute("name");
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      // The base call comes first, so "type" is always written before "name".
      base.WriteXmlAttributes(writer);
      writer.TryWriteAttributeString("name", this.Name);
    }

    public override void ReadXml(XmlReader reader) {
      this.ReadXmlAttributes(reader);
    }

    public override void WriteXml(XmlWriter writer) {
      writer.WriteStartElement(this.XmlElementName);
      this.WriteXmlAttributes(writer);
      // Children are written in the order Contents yields them. An empty sequence produces an
      // element with attributes only.
      foreach (var child in this.Contents) {
        child.WriteXml(writer);
      }
      writer.WriteEndElement();
    }
  }
}
