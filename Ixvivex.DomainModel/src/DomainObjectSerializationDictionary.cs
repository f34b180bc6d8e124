/*
 * Reads a serialization dictionary whose entries are created through a supplied delegate, which
 * also receives the domain model store given at construction. As a result, each deserialized item
 * can be bound to that store.
 */
using System.Xml;
using Ixvivex.Core.Utilities.Serialization;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// A specialized SerializationDictionary which accepts a second object in construction that can create a IXmlSerializable3 instance rather than the IXmlSerializable2 <see cref="IXmlDeserializer.ResolutionDelegate" />
  /// </summary>
  public class DomainObjectSerializationDictionary: SerializationDictionary
  {
    #region Constructors

    public DomainObjectSerializationDictionary(CreateInstanceWithParameters createInstanceDelegate, IDomainModelStore store)
    {
      m_CreateInstanceDelegate = createInstanceDelegate;
      m_Store = store;
    }

    #endregion Constructors
    public delegate IXmlSerializable3 CreateInstanceWithParameters(string type, IXmlDeserializer deserializer, IDomainModelStore store);

    private IDomainModelStore m_Store;
    private CreateInstanceWithParameters m_CreateInstanceDelegate;

    public override void ReadXmlElements(XmlReader reader, IXmlDeserializer deserializer)
    {
      // Existing entries are removed first, even when the check below then throws for a missing
      // delegate.
      InternalDictionary.Clear();
      if (m_CreateInstanceDelegate == null)
      {
        throw new System.Exception(Messages.DOSerializationReadXmlElementsNoDelegate);
      }
      else
      {
        // Reads consecutive <entry key="..." type="..."> elements and stops at the first node that
        // is not such a start tag.
        while (reader.IsStartElement("entry"))
        {
          // Both attributes are read while the reader still sits on the entry start tag;
          // ReadStartElement then moves past it.
          string key = reader.GetAttribute("key");
          string type = reader.GetAttribute("type");

          reader.ReadStartElement();

          IXmlSerializable3 item = m_CreateInstanceDelegate.Invoke(type, deserializer, m_Store);
          // The delegate's item names the inner element through its TagName. The deserializer
          // fills the item from that element, and ReadEndElement then closes </entry>.
          deserializer.ReadElement(item, item.TagName, true);
          reader.ReadEndElement();

          InternalDictionary.Add(key, item);
        }
      }
    }
  }
}
