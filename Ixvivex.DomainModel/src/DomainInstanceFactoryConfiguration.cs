/*
 * Holds the factory interface and factory implementation names of one domainInstanceFactory
 * configuration element, and moves them between XML attributes and fields. The
 * ConfigurationElement base runs serialization: it calls ReadXmlAttributes or WriteXmlAttributes,
 * and the Get hooks tell it the element name, type name, namespace and schema. The attribute
 * overrides call the base first so that it handles its own attributes. After the constructor or
 * deserialization has set the names, the properties only expose them.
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
  /// Summary description for DomainInstanceFactoryConfiguration.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = Bundle.Namespace, IsNullable = false)]
  public sealed class DomainInstanceFactoryConfiguration : ConfigurationElement, IDomainInstanceFactoryConfiguration
  {
    #region Constants

    public const string XmlElementName = "domainInstanceFactory";
    public const string XmlTypeName = "DomainInstanceFactory";
    public const string XmlSchemaResourceName = "Ixvivex.DomainModel.Schemas.DomainInstanceFactoryConfigurationElement.xsd";

    //
    // Attributes and elements
    ///////////////////////////
    public const string XmlFactoryInterfacePropertyName = "factoryInterface";
    public const string XmlFactoryImplementationPropertyName = "factoryImplementation";

    #endregion

    #region Fields

    /// <summary>
    /// Both fields are null until the three-argument constructor or ReadXmlAttributes assigns them,
    /// because no setter exists.
    /// </summary>
    private string m_FactoryInterface;
    private string m_FactoryImplementation;

    #endregion	// Fields

    #region Construction

    /// <summary>
    /// Used for deserialization; the fields stay null until ReadXmlAttributes runs.
    /// </summary>
    public DomainInstanceFactoryConfiguration()
      : base()
      {}

    public DomainInstanceFactoryConfiguration(string id, string factoryInterface, string factoryImplementation)
      : base(id)
      {
        m_FactoryInterface = factoryInterface;
        m_FactoryImplementation = factoryImplementation;
      }

    #endregion


    #region Public Methods

    
    public override bool Equals(object obj)
    {
      DomainInstanceFactoryConfiguration factoryConfigobj = obj as DomainInstanceFactoryConfiguration;
      if (factoryConfigobj == null)
        return false;
      // Compares Id and both names with ordinal string equality; null or a different type returns
      // false.
      return (Id == factoryConfigobj.Id && this.FactoryInterface == factoryConfigobj.FactoryInterface && this.FactoryImplementation == factoryConfigobj.FactoryImplementation);
    }

    public override int GetHashCode()
    {
      // Only Id feeds the hash, which agrees with Equals because equal objects always have the
      // same Id.
      return this.Id.GetHashCode();
    }

    #endregion


    #region Properties

    public string FactoryInterface
    {
      get { return m_FactoryInterface; }
    }

    public string FactoryImplementation
    {
      get { return m_FactoryImplementation; }
    }

    #endregion	// Properties

    #region Serialization

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // A missing factoryInterface or factoryImplementation attribute gives null from
      // GetAttribute, so that property becomes null.
      m_FactoryInterface = reader.GetAttribute(XmlFactoryInterfacePropertyName);
      m_FactoryImplementation = reader.GetAttribute(XmlFactoryImplementationPropertyName);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      // Uses the same attribute names as ReadXmlAttributes, so a written element reads back to the
      // same names; DomainInstanceFactoryAttribute generates XML with these names too.
      writer.WriteAttributeString(XmlFactoryInterfacePropertyName, this.FactoryInterface);
      writer.WriteAttributeString(XmlFactoryImplementationPropertyName, this.FactoryImplementation);
    }

    protected override string GetXmlSchemaNamespace()
    {
      return Bundle.Namespace;
    }

    protected override string GetXmlTypeName()
    {
      return DomainInstanceFactoryConfiguration.XmlTypeName;
    }

    protected override string GetXmlElementName()
    {
      return DomainInstanceFactoryConfiguration.XmlElementName;
    }

    protected override XmlSchema GetXmlSchema()
    {
      // Looks up the schema stored under XmlSchemaResourceName in this class's own assembly,
      // through XmlUtils.
      return XmlUtils.GetSchema(typeof(DomainInstanceFactoryConfiguration).Assembly, XmlSchemaResourceName);
    }

    #endregion	// Serialization
  }
}
