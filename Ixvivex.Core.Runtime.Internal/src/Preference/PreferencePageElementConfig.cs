/*
 * Holds the configuration of one preference element, read from and written to XML. The storeId and
 * propertyRef attributes name the store and the setting the element shows. Optional name and
 * description child elements give its label and help text. Reading and writing share the base
 * attribute and element handling, and this class adds its own parts around it.
 */
using Ixvivex.Core.Utilities;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  /// <summary>
  /// PreferencePageElementConfig configuration class.
  /// Realization of ITypedXmlSerializable interface.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = XmlRuntimeSchema.Base.TargetNamespace, IsNullable = false)]
  public class PreferencePageElementConfig : PreferenceRuntimePartConfig, ITypedXmlSerializable
  {
    public const string XmlTypeName = "Element";
    public const string XmlElementName = "element";
    public const string XmlSchemaResource = "Ixvivex.Core.Runtime.Schemas.PreferencePage.xsd";

    public PreferencePageElementConfig()
    {
    }

    public PreferencePageElementConfig(string id) : base(id)
    {
    }

    private string m_StoreId;
    private string m_PropertyRef;

    #region IXmlSerializable Members
    XmlSchema IXmlSerializable.GetSchema()
    {
      return null;
    }

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      // These two attributes are read before the base attributes, while the reader is still on the
      // start tag.
      m_StoreId = reader.GetAttribute("storeId");
      m_PropertyRef = reader.GetAttribute("propertyRef");
      ReadXmlAttributes(reader);
      
      // A self-closing element is consumed whole, leaving the name and description unset.
      if (reader.IsEmptyElement)
      {
        reader.ReadStartElement();
        return;
      }

      reader.ReadStartElement();

      // Set once a name or description read has already consumed this element's end tag, so the
      // tag is not read a second time below.
      bool closed = false;
      ReadXmlElements(reader);
      
      // After ReadElementContentAsString the reader stands on the node after the name. For an
      // element with storeId s, propertyRef p and only a name child, that node is the element's
      // own end tag, which is consumed here.
      if (reader.IsStartElement(NameXmlElementName))
      {
        Name = reader.ReadElementContentAsString();
      
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          reader.ReadEndElement();
          closed = true;
        }
      }
      if (reader.IsStartElement(DescriptionXmlElementName))
      {
        Description = reader.ReadElementContentAsString();
      
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          reader.ReadEndElement();
          closed = true;
        }
      }
      // Covers content with neither name nor description, or where the end tag was not reached
      // above. MoveToContent skips whitespace and comments before the check.
      if (!closed && reader.MoveToContent() == XmlNodeType.EndElement)
      {
        reader.ReadEndElement();
      }
    }

    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
      WriteXmlAttributes(writer);
      writer.WriteAttributeString("storeId", StoreId);
      writer.WriteAttributeString("propertyRef", PropertyRef);

      WriteXmlElements(writer);

      // The name element is written after the base elements.
      writer.WriteElementString(NameXmlElementName, XmlRuntimeSchema.Base.TargetNamespace, Name);
    }
    #endregion

    #region ITypedXmlSerializable Members
    string ITypedXmlSerializable.XmlSchemaNamespace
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
    
    public string StoreId
    {
      get { return m_StoreId; }
      internal set { m_StoreId = value; }
    }
    public string PropertyRef
    {
      get { return m_PropertyRef; }
      internal set { m_PropertyRef = value; }
    }
  }
}
