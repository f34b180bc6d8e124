/*
 * Shared XML handling and child collections for page and fragment configs. A page-level config
 * holds nested page configs, element configs and an optional name. Reading expects, after the base
 * content, all page children, then all element children, then the name. Writing emits them in that
 * same order, so written XML reads back.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  public class PreferencePageRuntimePartConfig : PreferenceRuntimePartConfig
  {
    public PreferencePageRuntimePartConfig()
    {
    }

    public PreferencePageRuntimePartConfig(string id) : base(id)
    {
    }

    /// <summary>
    /// Both lists are created on first access, so Pages and Elements never return null.
    /// </summary>
    private List<PreferencePageConfig> m_Pages;
    private List<PreferencePageElementConfig> m_Elements;

    public ICollection<PreferencePageConfig> Pages
    {
      get
      {
        if (m_Pages == null)
        {
          m_Pages = new List<PreferencePageConfig>();
        }

        return m_Pages;
      }
    }

    internal ICollection<PreferencePageElementConfig> Elements
    {
      get
      {
        if (m_Elements == null)
        {
          m_Elements = new List<PreferencePageElementConfig>();
        }

        return m_Elements;
      }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      // Each nested page reads itself fully, so the loop stops at the first sibling that is not a
      // page. A page that appears after an element is not picked up here.
      while (reader.IsStartElement(PreferencePageConfig.XmlElementName))
      {
        var page = new PreferencePageConfig();
        ((IXmlSerializable)page).ReadXml(reader);
        Pages.Add(page);
      }
      
      while (reader.IsStartElement(PreferencePageElementConfig.XmlElementName))
      {
        var preferencePageElement = new PreferencePageElementConfig();
        ((IXmlSerializable)preferencePageElement).ReadXml(reader);
        Elements.Add(preferencePageElement);
      }

      // The name is optional; when it is absent, Name keeps its prior value.
      if (reader.IsStartElement(NameXmlElementName))
      {
        Name = reader.ReadElementContentAsString();
      }
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      foreach (PreferencePageConfig page in Pages)
      {
        // WriteFullEndElement writes a separate end tag even for a page with no content.
        writer.WriteStartElement(PreferencePageConfig.XmlElementName, XmlRuntimeSchema.Base.TargetNamespace);
        ((IXmlSerializable)page).WriteXml(writer);
        writer.WriteFullEndElement();
      }
      foreach (var element in Elements)
      {
        writer.WriteStartElement(PreferencePageElementConfig.XmlElementName, XmlRuntimeSchema.Base.TargetNamespace);
        ((IXmlSerializable)element).WriteXml(writer);
        writer.WriteFullEndElement();
      }

      // Written last, which is where ReadXmlElements looks for it.
      writer.WriteElementString(NameXmlElementName, XmlRuntimeSchema.Base.TargetNamespace, Name);
    }
  }
}
