/*
 * Declares a domain instance factory as an extension through an attribute placed on a class or
 * interface, and also serves that data as an IDomainInstanceFactoryConfiguration. The factory
 * interface type is passed in directly, while the implementation type comes from the
 * ExtensionAttribute base. Both types are turned into names with Utils.GetImplementationName, both
 * in the interface properties and in the generated configuration XML, so the two views report the
 * same strings.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml.Schema;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Summary description for DomainInstanceFactoryAttribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
  public sealed class DomainInstanceFactoryAttribute : ExtensionAttribute, IDomainInstanceFactoryConfiguration
  {
    #region Fields

    private readonly Type m_FactoryInterface;
    private string m_Configuration;

    #endregion

    #region Construction

    public DomainInstanceFactoryAttribute(string id, string bundleId, Type factoryInterface, Type implementation)
      : base(id, bundleId, "ixvivex.domainmodelservice.instancefactorypoint", implementation)
    {
      // A null factoryInterface is rejected here with ArgumentNullException, before anything can
      // read it.
      if (factoryInterface == null)
        throw new ArgumentNullException("factoryInterface");
      m_FactoryInterface = factoryInterface;
    }

    #endregion

    #region Properties

    public Type FactoryInterface
    {
      get { return m_FactoryInterface; }
    }

    public override string Configuration
    {
      get
      {
        // The XML is built on the first read and cached. Assigning a value replaces it, and
        // assigning null makes the next read build it again.
        if (m_Configuration == null)
          m_Configuration = GetConfigurationXml();
        return m_Configuration;
      }
      set { m_Configuration = value; }

    }

    #endregion

    #region IConfigFactoryExtensionProvider Implementations

    private string GetConfigurationXml()
    {
      StringBuilder sb = new StringBuilder();

      // Produces one self-closing element with single-quoted attributes, for example
      // <domainInstanceFactory id='f1' factoryInterface='...' factoryImplementation='...' />. The
      // element and the two factory attribute names come from DomainInstanceFactoryConfiguration.
      sb.Append(string.Format(CultureInfo.InvariantCulture, "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />",
        DomainInstanceFactoryConfiguration.XmlElementName,
        "id", Id,
        DomainInstanceFactoryConfiguration.XmlFactoryInterfacePropertyName, Utils.GetImplementationName(this.FactoryInterface),
        DomainInstanceFactoryConfiguration.XmlFactoryImplementationPropertyName, Utils.GetImplementationName(this.Implementation)
        ));

      return sb.ToString();
    }

    #endregion

    #region IDomainInstanceFactoryConfiguration Members

    string IDomainInstanceFactoryConfiguration.FactoryInterface
    {
      // Returns the same name string that GetConfigurationXml writes into the factoryInterface
      // attribute.
      get { return Utils.GetImplementationName(this.FactoryInterface); }
    }

    string IDomainInstanceFactoryConfiguration.FactoryImplementation
    {
      get { return Utils.GetImplementationName(this.Implementation); }
    }

    #endregion
  }
}
