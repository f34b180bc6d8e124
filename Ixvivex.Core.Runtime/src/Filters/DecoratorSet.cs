/*
 * String filter set that XML-serializes as the decoratorSet element of type DecoratorSet in the
 * bundle schema namespace. The override hooks hand these same names to the base class, and asking
 * for the schema throws NotSupportedException.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Filters
{
  [XmlRoot(ElementName = XmlElementName, DataType = XmlTypeName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
  [Serializable]
  public sealed class DecoratorSet : StringFilterSet
  {
    public const string XmlElementName = "decoratorSet";
    public const string XmlTypeName = "DecoratorSet";

    public DecoratorSet() : base()
    {
      PositiveIncludeByDefault = false;
    }

    protected override string GetXmlSchemaNamespace()
    {
      // Must match the namespace given in the XmlRoot attribute, since both name where the element
      // lives.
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

    protected override XmlSchema GetXmlSchema()
    {
      throw new System.NotSupportedException();
    }
  }
}
