/*
 * Holds one icon contribution: an id from the base element, plus the manifest resource name and
 * the name of the assembly holding it. The constructor with arguments rejects a null or empty
 * resource or assembly, while the parameterless one leaves both null until ReadXmlAttributes fills
 * them. Both values are read and written as required XML attributes of an "icon" element in the
 * Bundle schema namespace.
 */
namespace Ixvivex.UI.Internal{
using System;
using System.Xml;
using System.Xml.Schema;
using Core.Utilities;
using Core.Runtime;
using Core.Runtime.CodeAnalysis;
using Core.Runtime.Xml.Serialization;

/// <summary>
  /// Object representing the contribution of data under the "ixvivex.ui.icons" extension point.
  /// </summary>
  [Serializable]
  [System.Xml.Serialization.XmlRootAttribute("icon", DataType="IconConfiguration", Namespace="http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable=false)]
  [LabelDecorator("ixvivex.ui.internal.labelDecorator.icon",
                  "Id",
                  "Resource",
                  IconIdIdentifier = "Id",
                  SelectedIconIdIdentifier = "Id")]
  [Experimental("Needs review.")]
  sealed class IconConfiguration : ConfigurationElement
  {
    #region Fields

    public const string XmlElementName = "icon";
    public const string XmlTypeName = "IconConfiguration";
    public const string XmlSchemaResource = "Ixvivex.UI.Schemas.IconConfiguration.xsd";

    private string m_Resource;
    private string m_Assembly;
    
    #endregion

    #region Constructors

    public IconConfiguration() {}

    /// <summary>
    /// The base constructor takes the id before the checks run, so an invalid resource or assembly
    /// throws only after base construction.
    /// </summary>
    public IconConfiguration(string id, string resource, string assembly) : base(id)
    {
      if (String.IsNullOrEmpty(resource))
      {
        throw new ArgumentException("The string parameter 'resource' cannot be null or empty.");
      }

      if (String.IsNullOrEmpty(assembly))
      {
        throw new ArgumentException("The string parameter 'assembly' cannot be null or empty.");
      }
      Resource = resource;
      Assembly = assembly;
    }
    
    #endregion
    
    #region Properties

    /// <summary>The name of the resource within the assembly.</summary>
    public string Resource
    {
      get
      {
        return m_Resource;
      }
      // Private setters limit changes to the constructor and ReadXmlAttributes.
      private set
      {
        m_Resource = value;
      }
    }

    /// <summary>The assembly which holds the resource.</summary>
    public string Assembly
    {
      get
      {
        return m_Assembly;
      }
      private set
      {
        m_Assembly = value;
      }
    }

    #endregion

    #region Overridden object stuff

    public override string ToString()
		{
			// Returns the id, so any list showing these objects displays the contribution id.
			return Id;
		}

    #endregion

    #region IXmlSerializable members

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // Base attributes such as the id are read first, then the two required attributes of this
      // element.
      base.ReadXmlAttributes(reader);
      Resource = XmlUtils.ReadRequiredAttributeString(reader, "resource");
      Assembly = XmlUtils.ReadRequiredAttributeString(reader, "assembly");
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      // Writes the fields directly, mirroring the two attributes read above.
      XmlUtils.WriteRequiredAttributeString(writer, "resource", m_Resource);
      XmlUtils.WriteRequiredAttributeString(writer, "assembly", m_Assembly);
    }

    protected override string GetXmlSchemaNamespace()
    {
      // Must match the Namespace given in the XmlRoot attribute of this class.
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
