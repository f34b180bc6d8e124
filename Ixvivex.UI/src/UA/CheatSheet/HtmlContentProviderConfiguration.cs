using System;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Properties;

namespace Ixvivex.UI.UA.CheatSheet
{
   /// <summary>
   /// Configuration element for a HtmlContentProvider.
   /// </summary>
   [ExtensionPoint("ixvivex.ui.pageContentProviders", "ixvivex.ui")]
   [System.Xml.Serialization.XmlRoot(ElementName = XmlElementName, Namespace = XmlNamespace, IsNullable = false)]
   public class HtmlContentProviderConfiguration : IConfigurationElement
   {
      /// <summary>
      /// Html Content.
      /// </summary>
      public string Content { get; set; }
      /// <summary>
      /// The configured implementation of the content provider
      /// </summary>
      public string Implementation { get; set; }
      /// <summary> 
      /// Arguments that will be passed to the content provider implementation
      /// </summary>
      public object[] Arguments { get; set; }

      private const string XmlElementName = "contentProvider";
      private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
      private const string XmlSchemaResource = "Ixvivex.UI.Schemas.HtmlContentProviderConfiguration.xsd";
      private char m_ArgumentsSeparator = ',';

      #region IXmlSerializable implementation
      /// <summary>
      /// Retrieve schema.
      /// </summary>
      public System.Xml.Schema.XmlSchema GetSchema()
      {
         return XmlUtils.GetSchema(typeof (HtmlContentProviderConfiguration).Assembly, XmlSchemaResource);
      }

      /// <summary>
      /// Read XML Object
      /// </summary>
      /// <param name="reader">XML Source Reader</param>
      public void ReadXml(XmlReader reader)
      {
         Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
         Implementation = XmlUtils.ReadOptionalAttributeString(reader, "implementation");
         string arguments = XmlUtils.ReadOptionalAttributeString(reader, "arguments");

         // An absent or empty arguments attribute gives an empty array, never null, so consumers
         // can index Arguments without a null check.
         if (!string.IsNullOrEmpty(arguments))
         {
            MakeArguments(arguments);
         }
         else
         {
            Arguments = new object[0];
         }
         
         // Implementation is optional in the schema read above but required here; its absence
         // raises a configuration exception after the arguments were already parsed.
         if (string.IsNullOrEmpty(Implementation))
         {
            throw new PlatformConfigurationException(Resources.ReadXmlInvalidXml);
         }

         // Captured before ReadStartElement, because afterwards the reader sits on the element's
         // content and no longer reports the start tag's emptiness.
         bool isEmpty = reader.IsEmptyElement;

         reader.ReadStartElement(XmlElementName);
         if (!isEmpty)
         {
            Content = reader.ReadString();
            // The end tag is read only when the element had a body; for a self-closing element
            // there is no end tag to consume.
            if (!isEmpty)
            {
               reader.ReadEndElement();
            }
         }
      }

      private void MakeArguments(string arguments)
      {
         // Tokens are not trimmed and empty ones are kept, so "a, b,," gives four string
         // arguments: "a", " b", "" and "".
         string[] tokens = arguments.Split(Convert.ToChar(m_ArgumentsSeparator));
         Arguments = new object[tokens.Length];
         for (int i = 0; i < tokens.Length; i++)
         {
            Arguments[i] = tokens[i];
         }
      }

      /// <summary>
      /// Writing XML is not supported.
      /// </summary>
      /// <param name="writer">Destination XML Writer</param>
      public void WriteXml(XmlWriter writer)
      {
         throw new System.NotSupportedException();
      }
      #endregion
      /// <summary>Gets the extension that declares this configuration.</summary>
      public IExtension DeclaringExtension { get; set; }

      /// <summary>Configures this element.</summary>
      /// <param name="declaringExtension">The extension that declares this configuration.</param>
      public void Configure(IExtension declaringExtension)
      {
         DeclaringExtension = declaringExtension;
      }

      /// <summary>
      /// Gets or sets the identifier of this configuration element. Inherited from IConfigurationElement
      /// </summary>
      public string Id { get; set; }
   }
}
