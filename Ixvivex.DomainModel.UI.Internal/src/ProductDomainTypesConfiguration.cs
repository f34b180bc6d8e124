/*
 * A configuration element contributed per product and read from XML. It has a required productName
 * attribute and two optional string filter sets. One filter set decides which domain type ids may
 * be created; the other applies to the domain navigator hierarchy. Helper picks the element whose
 * product name matches the running product, and the create-instance data provider filters domain
 * type ids with it.
 */
using System.Xml;
using System.Xml.Schema;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.UI.Internal
{
  public class ProductDomainTypesConfiguration : ConfigurationElement
  {
    public const string CreateDomainInstanceXmlElement = "createDomainInstance";
    public const string DomainNavigatorHierarchyXmlElement = "domainNavigatorHierarchy";
    public const string XmlElementName = "productDomainTypes";
    public const string XmlTypeName = "ProductDomainTypesConfiguration";

    private readonly StringFilterSet m_CreateDomainInstanceFilter = new StringFilterSet();
    private readonly StringFilterSet m_DomainNavigatorHierarchyFilter = new StringFilterSet();

    public ProductDomainTypesConfiguration()
    {
      // A default-constructed instance carries this placeholder name and empty filter sets. Helper
      // returns such an instance when no product matches.
      ProductName = "<none>";
    }

    public string ProductName { get; private set; }

    public StringFilterSet CreateDomainInstanceFilter
    {
      get { return m_CreateDomainInstanceFilter; }
    }

    public StringFilterSet DomainNavigatorHierarchyFilter
    {
      get { return m_DomainNavigatorHierarchyFilter; }
    }

    #region Overrides of XmlSerializable

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // The product name comes only from this attribute and is later compared exactly with the
      // product's Name.
      ProductName = XmlUtils.ReadRequiredAttributeString(reader, "productName");
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      XmlUtils.WriteRequiredAttributeString(writer, "productName", ProductName);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      // Base elements are read first. The two filter elements follow in a fixed order,
      // createDomainInstance before domainNavigatorHierarchy, and either one may be absent.
      base.ReadXmlElements(reader);

      if (reader.IsStartElement(CreateDomainInstanceXmlElement))
      {
        // An empty element such as <createDomainInstance/> has no end tag, so ReadStartElement
        // alone consumes it and the filter set stays empty.
        if (reader.IsEmptyElement)
        {
          reader.ReadStartElement(CreateDomainInstanceXmlElement);
        }
        else
        {
          reader.ReadStartElement(CreateDomainInstanceXmlElement);
          // The reader is positioned inside the element. The filter set reads the content, and
          // ReadEndElement then expects the closing tag.
          m_CreateDomainInstanceFilter.ReadXml(reader);
          reader.ReadEndElement();
        }
      }

      if (reader.IsStartElement(DomainNavigatorHierarchyXmlElement))
      {
        if (reader.IsEmptyElement)
        {
          reader.ReadStartElement(DomainNavigatorHierarchyXmlElement);
        }
        else
        {
          reader.ReadStartElement(DomainNavigatorHierarchyXmlElement);
          m_DomainNavigatorHierarchyFilter.ReadXml(reader);
          reader.ReadEndElement();
        }
      }
    }

    protected override string GetXmlSchemaNamespace()
    {
      return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
    }

    protected override string GetXmlTypeName()
    {
      return XmlTypeName;
    }

    protected override string GetXmlElementName()
    {
      return XmlElementName;
    }
    #endregion
  }
}
