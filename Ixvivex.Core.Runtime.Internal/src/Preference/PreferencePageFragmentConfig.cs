/*
 * Holds the configuration of a page fragment: pages and elements plus a targetId attribute, in the
 * same XML form as a page. PreferencePage appends the pages and elements of the fragments its
 * accessor returns to its own. The child content is read and written through the shared page
 * reader and writer.
 */
using Ixvivex.Core.Utilities;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  /// <summary>
  /// PreferencePageFragmentConfig configuration class.
  /// Realization of IXmlSerializable interface.
  /// </summary>
  [XmlRoot(XmlElementName, Namespace = XmlRuntimeSchema.Base.TargetNamespace, IsNullable = false)]
  public class PreferencePageFragmentConfig : PreferencePageRuntimePartConfig, ITypedXmlSerializable
  {
    public const string XmlTypeName = "PageFragment";
    public const string XmlElementName = "pageFragment";
    public const string XmlSchemaResource = "Ixvivex.Core.Runtime.Schemas.PreferencePageFragment.xsd";

    private string m_TargetId;

    public PreferencePageFragmentConfig()
    {
    }

    public PreferencePageFragmentConfig(string id) : base(id)
    {
    }

    #region IXmlSerializable Members
    XmlSchema IXmlSerializable.GetSchema()
    {
      return null;
    }

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      ReadXmlAttributes(reader);
      m_TargetId = reader.GetAttribute("targetId");
      // A self-closing fragment is consumed whole and keeps empty Pages and Elements.
      if (reader.IsEmptyElement)
      {
        reader.ReadStartElement();
        return;
      }

      reader.ReadStartElement();

      ReadXmlElements(reader);

      // Unlike the page reader, this reads the end tag unconditionally. The fragment must
      // therefore end right after its pages, elements and name, or ReadEndElement throws an
      // XmlException.
      reader.ReadEndElement();
    }

    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
      WriteXmlAttributes(writer);
      writer.WriteAttributeString("targetId", m_TargetId);

      WriteXmlElements(writer);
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

    public string TargetId
    {
      get { return m_TargetId; }
      internal set { m_TargetId = value; }
    }
  }
}
