using System;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.UA.Help;
namespace Ixvivex.UI.UA.Help.Contexts
{
   #region HelpContextAttribute
   /// <summary>
   /// Extension attribute for defining a help context configuration extension.
   /// </summary>
   [BaseTypeRequired(typeof(IHelpContext))]
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
   public sealed class HelpContextAttribute : ExtensionAttribute
   {
      private string ContextId { get; set; }
      private string HelpContextType { get; set; }

      /// <summary>
      /// Initializes a new instance.
      /// </summary>
      /// <param name="id">The context id.</param>
      /// <param name="bundleId">The id of the defining bundle.</param>
      /// <param name="implementation">The help context implementation.</param>  
      /// <param name="helpContextType">The help context type. The context type defines the scope of the help context.</param>  
      public HelpContextAttribute(string id, string bundleId, Type implementation, string helpContextType)
         : base(id, bundleId, "ixvivex.ui.ua.help.helpContexts", implementation)
      {
         // Kept privately because the generated XML needs them later, when Configuration is first
         // read.
         ContextId = id;
         HelpContextType = helpContextType;
      }

      /// <summary>
      /// Gets or sets the context configuration as XML.
      /// </summary>
      public override string Configuration
      {
         get
         {
            // The XML is built only when no configuration has been set, so an explicitly assigned
            // non-empty value always wins over the generated one.
            if (string.IsNullOrEmpty(base.Configuration))
            {
               base.Configuration = GetConfigurationXml();
            }
            return base.Configuration;
         }
         set { base.Configuration = value; }
      }

      private string GetConfigurationXml()
      {
         // The id and context type are inserted unescaped, so values holding quotes, ampersands or
         // angle brackets would yield malformed XML.
         return string.Format("<helpContext id=\"{0}\" helpContextType=\"{1}\"/>", ContextId , HelpContextType);
      }
   }
   #endregion

   #region HelpContextConfiguration
   /// <summary>
   /// A configuration for a <see cref="HelpContext"/>.
   /// </summary>
   /// <example>
   /// <heading>Declaring a Help context via the HelpContextConfiguration</heading>
   /// <code>
   /// &lt;extension
   ///   point="ixvivex.ui.ua.help.helpContexts"&gt;
   ///   &lt;helpContext id="sample.awesome.default" helpContextType="sample.awesome.helpContextType" /&gt;
   /// &lt;/extension&gt;
   /// </code>
   /// </example>
   [XmlRoot(ElementName = XmlElementName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
   public sealed class HelpContextConfiguration : IConfigurationElement, IHelpContextConfiguration
   {
      /// <summary>
      /// The XML schema resource name.
      /// </summary>
      private const string XmlSchemaResource = "Ixvivex.UI.Schemas.HelpContextConfiguration.xsd";
      /// <summary>
      /// The XML element name <c>helpContext</c>.
      /// </summary>
      public const string XmlElementName = "helpContext";
      /// <summary>
      /// The XML type name <c>HelpContextConfiguration</c>.
      /// </summary>
      public const string XmlTypeName = "HelpContextConfiguration";
      /// <summary>
      /// The context id.
      /// </summary>
      public string Id { get; set; }
      /// <summary>
      /// Gets the type of the help context. The context type defines the scope of the help context.
      /// </summary>
      public string HelpContextType { get; private set; }

      #region IXmlSerializable Members

      /// <summary>
      /// Retrieve schema.
      /// </summary>
      public System.Xml.Schema.XmlSchema GetSchema()
      {
         return XmlUtils.GetSchema(typeof(HelpContextConfiguration).Assembly, XmlSchemaResource);
      }

      /// <summary>
      /// Generates an element from its XML representation.
      /// </summary>
      public void ReadXml(System.Xml.XmlReader reader)
      {
         // Moves past whitespace and declarations so the attributes are read from the helpContext
         // element itself.
         reader.MoveToContent();
         // Both attributes are required; a missing one makes the read fail rather than leaving the
         // property null.
         Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
         HelpContextType = XmlUtils.ReadRequiredAttributeString(reader, "helpContextType");
      }

      /// <summary>
      /// Converts an element into its XML representation.
      /// </summary>
      public void WriteXml(System.Xml.XmlWriter writer)
      {
         // Configurations of this type are read-only; serializing one back to XML throws.
         throw new NotSupportedException();
      }
      #endregion

      #region IConfigurationElement Implementation
      /// <summary>Gets the extension that declares this configuration.</summary>
      public IExtension DeclaringExtension
      {
         get;
         set;
      }

      /// <summary>Configures this element.</summary>
      /// <param name="declaringExtension">The extension that declares this configuration.</param>
      public void Configure(IExtension declaringExtension)
      {
         // Only records the declaring extension; no other state is touched.
         DeclaringExtension = declaringExtension;
      }
      #endregion
   }
   #endregion
}
