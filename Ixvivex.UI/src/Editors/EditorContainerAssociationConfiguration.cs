using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Editors
{
   /// <summary>
   /// A configuration element for an association between an editor and an editor container.
   /// </summary>
   [ExperimentalAttribute("Needs review.")]
   public class EditorContainerAssociationConfiguration : ConfigurationElement, IEditorContainerAssociationConfiguration
   {
      private string m_EditorId;
      private string m_ContainerId;

      /// <summary>
      /// Initializes a new instance.
      /// </summary>
      public EditorContainerAssociationConfiguration()
      {
      }

      /// <summary>
      /// Initializes a new instance.
      /// </summary>
      /// <param name="id">The id of the association.</param>
      /// <param name="editorId">The id of the associated editor.</param>
      /// <param name="containerId">The id of associated editorContainer.</param>
      public EditorContainerAssociationConfiguration(string id, string editorId, string containerId)
         : base(id)
      {
         // The parameterless constructor leaves both ids null until ReadXmlAttributes fills them.
         m_EditorId = editorId;
         m_ContainerId = containerId;
      }

      /// <summary>
      /// Gets the XML element name.
      /// </summary>
      protected override string GetXmlElementName()
      {
         return "editorContainerAssociation";
      }

      /// <summary>
      /// Gets the XML type name.
      /// </summary>
      protected override string GetXmlTypeName()
      {
         return "EditorContainerAssociation";
      }

      /// <summary>
      /// Reads the XML attributes of this element.
      /// </summary>
      protected override void ReadXmlAttributes(XmlReader reader)
      {
         // The base reads the shared attributes such as id first, before the two association ids.
         base.ReadXmlAttributes(reader);
         // ReadAttribute is used for both ids, unlike the required reads elsewhere in this file
         // set.
         m_EditorId = XmlUtils.ReadAttribute(reader, "editorId");
         m_ContainerId = XmlUtils.ReadAttribute(reader, "containerId");
      }

      /// <summary>
      /// Writes the XML attributes of this element.
      /// </summary>
      protected override void WriteXmlAttributes(XmlWriter writer)
      {
         // Writes mirror ReadXmlAttributes so a written element can be read back with the same
         // values.
         base.WriteXmlAttributes(writer);
         XmlUtils.WriteAttribute(writer, "editorId", m_EditorId);
         XmlUtils.WriteAttribute(writer, "containerId", m_ContainerId);
      }

      /// <summary>
      /// Gets the id of the editor.
      /// </summary>
      public string EditorId
      {
         get { return m_EditorId; }
      }

      /// <summary>
      /// Gets the id of the container.
      /// </summary>
      public string ContainerId
      {
         get { return m_ContainerId; }
      }
   }
}
