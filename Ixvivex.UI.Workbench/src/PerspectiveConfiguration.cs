/*
 * Describes a perspective as configuration: id, name, description, icon id, page layout provider
 * id, and the page layout kept as a raw XML string. It can be read from a "perspective" element or
 * built from a live perspective by serializing that perspective's page layout to text. WriteXml
 * emits the same shape that ReadXml consumes and embeds the stored layout string verbatim inside a
 * "pageConfiguration" element. The declaring extension is set through the explicit
 * IConfigurationElement.Configure.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using System.Text;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Utilities;

  [XmlRoot(ElementName, Namespace = XmlNamespace, IsNullable = false)]
  public class PerspectiveConfiguration : IConfigurationElement {
    private string m_Id;
    private string m_Name;
    private string m_Description;
    
    private string m_PageLayoutProviderId;
    private string m_IconId;
    
    /// <summary>
    /// An empty string means there is no layout, and WriteXml then omits the "pageConfiguration"
    /// element entirely.
    /// </summary>
    private string m_PageLayoutXml = string.Empty;
    private IExtension m_DeclaringExtension;

    public const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
    public const string ElementName = "perspective";

    public PerspectiveConfiguration() {

    }

    public PerspectiveConfiguration(XmlReader reader) {
      ReadXml(reader);
    }

    /// <summary>
    /// Copies the perspective's descriptive fields, then renders its PageLayout into a string.
    /// </summary>
    public PerspectiveConfiguration(IPerspective perspective) {
      m_Id = perspective.Id;
      m_Description = perspective.Description;
      m_Name = perspective.Name;
      m_IconId = perspective.IconId;
      m_PageLayoutProviderId = perspective.PageLayoutProviderId;
      System.Text.StringBuilder outputStringBuilder = new StringBuilder();
      XmlWriterSettings s = new XmlWriterSettings();
      s.CheckCharacters = true;
      // Fragment conformance and an omitted declaration keep the text free of document-level
      // parts. This lets WriteXml later embed it raw inside another element.
      s.ConformanceLevel = ConformanceLevel.Fragment;
      s.OmitXmlDeclaration = true;
      s.Encoding = System.Text.Encoding.UTF8;
      s.Indent = true;
      s.IndentChars = "  ";
      // These settings only affect formatting: two-space indents, and each attribute on its own
      // line.
      s.NewLineOnAttributes = true;
      s.NewLineChars = System.Environment.NewLine;
      using (XmlWriter writer = XmlWriter.Create(outputStringBuilder, s)) {
        perspective.PageLayout.WriteXml(writer);
        writer.Flush();
        writer.Close();
      }
      // The builder is read only after the writer is closed and disposed, so all buffered output
      // is present.
      m_PageLayoutXml = outputStringBuilder.ToString();
    }

    public string Id {
      get {
        return m_Id;
      }
      set {
        m_Id = value;
      }
    }

    public string Name {
      get {
        return m_Name;
      }
      set {
        m_Name = value;
      }
    }

    public string Description {
      get {
        return m_Description;
      }
      set {
        m_Description = value;
      }
    }

    public string PageLayoutProviderId {
      get {
        return m_PageLayoutProviderId;
      }
      set {
        m_PageLayoutProviderId = value;
      }
    }

    public string IconId {
      get {
        return m_IconId;
      }
      set {
        m_IconId = value;
      }
    }

    public string PageLayoutXml {
      get {
        return m_PageLayoutXml;
      }
    }

    IExtension IConfigurationElement.DeclaringExtension {
      get {
        return m_DeclaringExtension;
      }
    }

    void IConfigurationElement.Configure(IExtension declaringExtension) {
      m_DeclaringExtension = declaringExtension;
    }

    public virtual XmlSchema GetSchema() {
      throw new System.NotImplementedException();
    }

    public virtual void ReadXml(XmlReader reader) {
      // All attributes are taken while the reader is still on the "perspective" start tag. The
      // "providerId" attribute maps to PageLayoutProviderId.
      m_Id = reader.GetAttribute("id");
      m_Name = reader.GetAttribute("name");
      m_Description = reader.GetAttribute("description");
      m_IconId = reader.GetAttribute("iconId");
      m_PageLayoutProviderId = reader.GetAttribute("providerId");
      // This must be captured before ReadStartElement moves past the tag. An empty
      // "<perspective/>" has no end tag, so returning early avoids a ReadEndElement that would
      // find none.
      bool isEmptyElement = reader.IsEmptyElement;
      reader.ReadStartElement(ElementName);
      if (isEmptyElement) {
        return;
      }
      // "pageConfiguration" is optional. A "pageLayout" inside it is kept whole, tags included,
      // through ReadOuterXml, which also advances the reader past it.
      if (reader.IsStartElement("pageConfiguration")) {
        reader.ReadStartElement("pageConfiguration");
        if (reader.IsStartElement("pageLayout")) {
          m_PageLayoutXml = reader.ReadOuterXml();
        }
        reader.ReadEndElement();
      }
      reader.ReadEndElement();
    }

    public virtual void WriteXml(XmlWriter writer) {
      writer.WriteStartElement(ElementName);
      // Attributes are written in the order id, providerId, name, description, iconId. Only id
      // goes through the required helper.
      writer.WriteRequiredAttributeString("id", m_Id);
      writer.TryWriteAttributeString("providerId", m_PageLayoutProviderId);
      writer.TryWriteAttributeString("name", m_Name);
      writer.TryWriteAttributeString("description", m_Description);
      writer.TryWriteAttributeString("iconId", m_IconId);
      // WriteRaw inserts the string without escaping or checks. A value read by ReadXml
      // round-trips, because ReadOuterXml produced well-formed markup.
      if (m_PageLayoutXml != string.Empty) {
        writer.WriteStartElement("pageConfiguration");
        writer.WriteRaw(m_PageLayoutXml);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    public override string ToString() {
      // Returns null when no name attribute was read.
      return m_Name;
    }
  }
}
