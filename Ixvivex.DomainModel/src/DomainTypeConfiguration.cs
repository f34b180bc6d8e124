/*
 * Holds the interface and implementation names of one domainModelClass configuration element. It
 * moves them between XML attributes and fields through the overrides that the ConfigurationElement
 * base calls during serialization, and the Get hooks supply the element name, type name, namespace
 * and schema. Compare scores how closely another domain type configuration matches, and ToString
 * prefers the declaring extension's name.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Serialization;
using Ixvivex.Core.Utilities.Validation;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Summary description for DomainTypeConfiguration.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = Bundle.Namespace, IsNullable = false)]
  public sealed class DomainTypeConfiguration: ConfigurationElement, IDomainTypeConfiguration
  {
    #region Constants

    public const string XmlElementName = "domainModelClass";    
    public const string XmlTypeName = "DomainModelClass";
    public const string XmlSchemaResourceName = "Ixvivex.DomainModel.Schemas.DomainModelClassConfigurationElement.xsd";

    //
    // Attributes and elements
    ///////////////////////////
    public const string XmlInterfacePropertyName = "interface";
    public const string XmlImplementationPropertyName = "implementation";

    #endregion

    #region Fields

    /// <summary>
    /// Both fields stay null until the three-argument constructor or ReadXmlAttributes sets them.
    /// </summary>
    private string m_Interface;
    private string m_Implementation;

    #endregion

    #region Construction

    public DomainTypeConfiguration(): base()
    {
    }

    /// <summary>
    /// The @ prefix lets the C# keyword interface serve as a parameter name.
    /// </summary>
    public DomainTypeConfiguration(string id, string @interface, string implementation): base(id)
    {
      m_Interface = @interface;
      m_Implementation = implementation;
    }

	  #endregion

    #region Public methods

    /// <summary>
    /// Counts matches on Id and on Implementation, giving 0, 1 or 2; Interface is not compared. For
    /// example, the same Id with a different implementation scores 1, and both matching scores 2.
    /// </summary>
    public short Compare(IDomainTypeConfiguration other)
    {
      short value = 0;
      if (Id == other.Id)
        value++;
      if (m_Implementation == other.Implementation)
        value++;
      return value;
    }

	  #endregion

    #region Properties

    public string Interface
    {
      get { return m_Interface; }
    }

    public string Implementation
    {
      get { return m_Implementation; }
    }

	  #endregion

    #region Serialization

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // GetAttribute returns null for an absent attribute, so a missing name leaves that property
      // null. The reading order does not matter, because each attribute is looked up by name.
      m_Implementation = reader.GetAttribute(XmlImplementationPropertyName);
      m_Interface = reader.GetAttribute(XmlInterfacePropertyName);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      // Writes implementation before interface, using the same names that ReadXmlAttributes looks
      // up.
      writer.WriteAttributeString(XmlImplementationPropertyName, this.Implementation);
      writer.WriteAttributeString(XmlInterfacePropertyName, this.Interface);
    }

    protected override string GetXmlSchemaNamespace()
    {
      return Bundle.Namespace;
    }

    protected override string GetXmlTypeName()
    {
      return DomainTypeConfiguration.XmlTypeName;
    }

    protected override string GetXmlElementName()
    {
      return DomainTypeConfiguration.XmlElementName;
    }

    protected override XmlSchema GetXmlSchema()
    {
      return XmlUtils.GetSchema(typeof(DomainTypeConfiguration).Assembly, XmlSchemaResourceName);
    }

    #endregion	// Serialization

    public override string ToString()
    {
      string result = null;
      // The declaring extension's name is used when it is non-empty; otherwise the base class's
      // text is used.
      if (!string.IsNullOrEmpty(this.DeclaringExtension.Name))
        result = this.DeclaringExtension.Name;
      else
      {
        result = base.ToString();
      }
      return result;
    }
  }
}
