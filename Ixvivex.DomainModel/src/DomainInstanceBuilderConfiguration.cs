/*
 * Holds the builder interface and builder implementation names of one domainInstanceBuilder
 * configuration element, and moves them between XML attributes and two private fields. The
 * ConfigurationElement base drives serialization: it calls the Read and Write attribute overrides
 * and the Get hooks, which supply the element name, type name, namespace and schema. Each
 * attribute override lets the base handle its own attributes first. An instance made by the
 * parameterless constructor gets its values only when ReadXmlAttributes runs, and the properties
 * are read-only afterwards.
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
  /// Summary description for DomainInstanceBuilderConfiguration.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = Bundle.Namespace, IsNullable = false)]
  public sealed class DomainInstanceBuilderConfiguration : ConfigurationElement, IDomainInstanceBuilderConfiguration
  {
    #region Constants

    public const string XmlElementName = "domainInstanceBuilder";
    public const string XmlTypeName = "DomainInstanceBuilder";
    public const string XmlSchemaResourceName = "Ixvivex.DomainModel.Schemas.DomainInstanceBuilderConfigurationElement.xsd";

    //
    // Attributes and elements
    ///////////////////////////
    public const string XmlBuilderInterfacePropertyName = "builderInterface";
    public const string XmlBuilderImplementationPropertyName = "builderImplementation";

    #endregion

    #region Fields

    /// <summary>
    /// Both fields stay null until the three-argument constructor or ReadXmlAttributes sets them,
    /// since no property setter exists.
    /// </summary>
    private string m_BuilderInterface;
    private string m_BuilderImplementation;

    #endregion	// Fields

    #region Construction

    /// <summary>
    /// Creates an empty element that deserialization fills in through ReadXmlAttributes.
    /// </summary>
    public DomainInstanceBuilderConfiguration() : base() { }

    public DomainInstanceBuilderConfiguration(string id, string factoryInterface, string factoryImplementation) : base(id)
    {
      m_BuilderInterface = factoryInterface;
      m_BuilderImplementation = factoryImplementation;
    }

    #endregion

    #region Public Methods

    public override bool Equals(object obj)
    {
      DomainInstanceBuilderConfiguration builderConfigobj = obj as DomainInstanceBuilderConfiguration;
      if (builderConfigobj == null)
        return false;
      // Uses ordinal string equality on Id and on both names, so values that differ only in letter
      // case are unequal; null or any other type gives false.
      return (Id == builderConfigobj.Id && this.BuilderInterface == builderConfigobj.BuilderInterface && this.BuilderImplementation == builderConfigobj.BuilderImplementation);
    }

    public override int GetHashCode()
    {
      // Hashes Id alone, which agrees with Equals because equal objects always share the same Id.
      return this.Id.GetHashCode();
    }

    #endregion

    #region Properties

    public string BuilderInterface
    {
      get { return m_BuilderInterface; }
    }

    public string BuilderImplementation
    {
      get { return m_BuilderImplementation; }
    }

    #endregion	// Properties

    #region Serialization

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // XmlReader.GetAttribute returns null for an absent attribute, so a missing builderInterface
      // or builderImplementation leaves that property null.
      m_BuilderInterface = reader.GetAttribute(XmlBuilderInterfacePropertyName);
      m_BuilderImplementation = reader.GetAttribute(XmlBuilderImplementationPropertyName);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      // Writes the same two attribute names that ReadXmlAttributes reads, so both names round-trip
      // through XML.
      writer.WriteAttributeString(XmlBuilderInterfacePropertyName, this.BuilderInterface);
      writer.WriteAttributeString(XmlBuilderImplementationPropertyName, this.BuilderImplementation);
    }

    protected override string GetXmlSchemaNamespace()
    {
      return Bundle.Namespace;
    }

    protected override string GetXmlTypeName()
    {
      return DomainInstanceBuilderConfiguration.XmlTypeName;
    }

    protected override string GetXmlElementName()
    {
      return DomainInstanceBuilderConfiguration.XmlElementName;
    }

    protected override XmlSchema GetXmlSchema()
    {
      // Asks XmlUtils for the schema stored under XmlSchemaResourceName in the assembly that holds
      // DomainInstanceFactoryConfiguration.
      return XmlUtils.GetSchema(typeof(DomainInstanceFactoryConfiguration).Assembly, XmlSchemaResourceName);
    }

    #endregion	// Serialization
  }
}
