/*
 * A configuration element that maps a file suffix to the id of a command that opens such files. It
 * also has an optional filter string for the open dialog and is read from a "fileSuffix" element.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Utilities;

  [Serializable]
  [XmlRoot(XmlElementName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", DataType = XmlTypeName, IsNullable = false)]
  public class FileSuffixConfiguration : ConfigurationElement {
    /// <summary>
    /// These constants feed both the XmlRoot attribute and the GetXml overrides, which keeps the
    /// two in step.
    /// </summary>
    public const string XmlTypeName = "FileSuffixConfiguration";
    public const string XmlElementName = "fileSuffix";

    public string Suffix { get; set; }
    public string OpenCommandId { get; set; }
    public string OpenDialogFilter { get; set; }

    public FileSuffixConfiguration() {

    }

    public FileSuffixConfiguration(string id)
      : base(id) {
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      // Base attributes are read first.
      base.ReadXmlAttributes(reader);
      // Suffix and openCommandId go through the required-attribute helper. The filter uses the
      // plain helper, so a missing filter attribute leaves OpenDialogFilter unset.
      this.Suffix = reader.ReadRequiredAttributeString("suffix");
      this.OpenCommandId = reader.ReadRequiredAttributeString("openCommandId");
      this.OpenDialogFilter = reader.ReadAttribute("openDialogFilter");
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

    protected override XmlSchema GetXmlSchema() {
      throw new NotImplementedException();
    }
  }
}
