/*
 * Declares a domain type extension through an attribute on a class or interface, linking a domain
 * type to an implementation type that the ExtensionAttribute base holds. It also acts as an
 * IDomainTypeConfiguration, and it can render itself as configuration XML that uses
 * DomainTypeConfiguration's element and attribute names. Both the interface properties and the XML
 * build their names with Utils.GetImplementationName, so the two views report the same strings.
 */
using System;
using System.Globalization;
using System.Text;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Used to define a domain type extension.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface,
    Inherited = false, AllowMultiple = false)]
  public sealed class DomainTypeAttribute : ExtensionAttribute, IDomainTypeConfiguration
  {
    #region Fields

    private readonly Type m_DomainType;
    private string m_Configuration;

    #endregion

    #region Construction

    public DomainTypeAttribute(
      [NotNull]string id,
      [NotNull]string bundleId,
      [NotNull]Type domainType,
      [NotNull]Type implementation)
      : base(id, bundleId, "ixvivex.domainmodelservice.genesispoint", implementation)
    {
      m_DomainType = domainType;
    }

    #endregion

    #region Properties

    [NotNull]
    public Type DomainType
    {
      get { return m_DomainType; }
    }

    [NotNull]
    public override string Configuration
    {
      get
      {
        // Generated on the first read and then cached. A value set through the setter replaces it,
        // and setting null makes the next read generate it again.
        if (m_Configuration == null)
          m_Configuration = GetConfigurationXml();
        return m_Configuration;
      }
      set { m_Configuration = value; }
    }
    #endregion
    #region IConfigDomainTypeExtensionProvider Implementations

    [NotNull]
    private string GetConfigurationXml()
    {
      StringBuilder sb = new StringBuilder();
      // Builds one self-closing element, for example <domainModelClass id='t1' interface='...'
      // implementation='...' />, with single-quoted attribute values.
      sb.Append(string.Format(CultureInfo.InvariantCulture, "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />",
                          DomainTypeConfiguration.XmlElementName,
                          "id", Id,
                          DomainTypeConfiguration.XmlInterfacePropertyName, Utils.GetImplementationName(DomainType),
                          DomainTypeConfiguration.XmlImplementationPropertyName, Utils.GetImplementationName(Implementation)
                  ));
      return sb.ToString();
    }

    #endregion

    #region IDomainTypeConfiguration Members
    [NotNull]
    string IDomainTypeConfiguration.Interface
    {
      // Returns the same string that GetConfigurationXml writes into the interface attribute.
      get { return Utils.GetImplementationName(DomainType); }
    }

    [NotNull]
    string IDomainTypeConfiguration.Implementation
    {
      get { return Utils.GetImplementationName(Implementation); }
    }

    #endregion

    public override string ToString()
    {
      // Fills the resource format with the full names of the domain type and the implementation
      // type, in that order.
      return string.Format(Messages.DomainTypeAttributeToStringFMT, DomainType.FullName, Implementation.FullName);
    }
  }
}
