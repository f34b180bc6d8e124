/*
 * Holds the configuration of one preference page as read from and written to XML. Attributes come
 * first: the base attributes, then parentId and sortOrder. The child content follows, handled by
 * the shared page reader, which takes nested pages, elements and the name. The schema it reports
 * is loaded from an embedded resource of this assembly.
 */
using Ixvivex.Core.Utilities;

using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  /// <summary>
  /// PreferencePageConfig configuration class.
  /// Realization of ITypedXmlSerializable interface.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = XmlRuntimeSchema.Base.TargetNamespace, IsNullable = false)]
  public class PreferencePageConfig : PreferencePageRuntimePartConfig, ITypedXmlSerializable
  {
    public const string XmlTypeName = "Page";
    public const string XmlElementName = "page";
    public const string XmlSchemaResource = "Ixvivex.Core.Runtime.Schemas.PreferencePage.xsd";

    private string m_ParentId;
    private int m_SortOrder;

    public PreferencePageConfig()
    {
    }

    public PreferencePageConfig(string id) : base(id)
    {
    }

    #region IXmlSerializable Members
    XmlSchema IXmlSerializable.GetSchema()
    {
      return XmlUtils.GetSchema(typeof(PreferencePageConfig).Assembly.GetManifestResourceStream(XmlSchemaResource));
    }

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      ReadXmlAttributes(reader);
      m_ParentId = reader.GetAttribute("parentId");
      // A non-empty sortOrder must parse as an int, or int.Parse throws. For example "10" gives
      // 10, while a missing or empty attribute gives int.MaxValue so the page sorts last among its
      // siblings.
      var attribute = reader.GetAttribute("sortOrder");
      if (!string.IsNullOrEmpty(attribute))
      {
        m_SortOrder = int.Parse(attribute);
      }
      else
      {
        m_SortOrder = int.MaxValue;
      }

      // A self-closing page element has no end tag, so ReadStartElement alone consumes it and
      // moves the reader to the next node.
      if (reader.IsEmptyElement)
      {
        reader.ReadStartElement();
        return;
      }

      reader.ReadStartElement();

      ReadXmlElements(reader);

      // The end tag is consumed only if the reader stopped on it; any other trailing content is
      // left in place.
      if (reader.NodeType == XmlNodeType.EndElement)
      {
        reader.ReadEndElement();
      }
    }

    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
      WriteXmlAttributes(writer);
      writer.WriteAttributeString("parentId", ParentId);
      // sortOrder is always written, so a page read without one is written back with 2147483647.
      writer.WriteAttributeString("sortOrder", SortOrder.ToString());
      WriteXmlElements(writer);
    }
    #endregion

    #region ITypedXmlSerializable Members

    public string XmlSchemaNamespace
    {
      get { return XmlRuntimeSchema.Base.TargetNamespace; }
    }

    string ITypedXmlSerializable.XmlTypeName
    {
      get { return XmlTypeName; }
    }

    string ITypedXmlSerializable.XmlElementName
    {
      get { return XmlElementName; }
    }
    #endregion

    public string ParentId
    {
      get { return m_ParentId; }
      set { m_ParentId = value; }
    }

    public int SortOrder
    {
      get { return m_SortOrder; }
      set { m_SortOrder = value; }
    }
  }
}
