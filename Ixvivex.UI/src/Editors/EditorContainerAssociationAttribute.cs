using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Editors
{
   /// <summary>
   /// An extension attribute for an editor resource association as configuration element.
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
   [ExperimentalAttribute("Needs review.")]
   public sealed class EditorContainerAssociationAttribute : ExtensionAttribute, IEditorContainerAssociationConfiguration
   {
      private string m_EditorId;
      private string m_ContainerId;

      /// <summary>
      /// Initializes a new instance.
      /// </summary>
      /// <param name="id">The id of the association.</param>
      /// <param name="bundleId">The id of the defining bundle.</param>
      /// <param name="editorId">The id of the associated editor.</param>
      /// <param name="containerId">The id of associated editorContainer.</param>
      public EditorContainerAssociationAttribute(string id, string bundleId, string editorId, string containerId)
         : base(id, bundleId, "ixvivex.ui.editors.containerAssociations")
      {
         m_EditorId = editorId;
         m_ContainerId = containerId;
         // Built in the constructor, after both ids are stored, because CreateConfigurationXml
         // reads them; moving this earlier would emit empty attributes.
         Configuration = CreateConfigurationXml();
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

      /// <summary>
      /// Creates the xml configuration.
      /// </summary>
      [Localizable(false)]
      private string CreateConfigurationXml()
      {
         // Values are inserted unescaped, so ids with quotes or markup characters yield malformed
         // XML.
         return string.Format("<editorContainerAssociation id=\"{0}\" editorId=\"{1}\" containerId=\"{2}\"/>",
            Id, EditorId, ContainerId);
      }
   }
}
