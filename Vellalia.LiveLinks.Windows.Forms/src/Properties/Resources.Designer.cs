namespace Vellalia.LiveLinks.Windows.Forms.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // ReSharper disable once CheckNamespace
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vellalia.LiveLinks.Windows.Forms.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string BtnEditText {
            get {
                return ResourceManager.GetString("BtnEditText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit source.
        /// </summary>
        internal static string BtnEditToolTip {
            get {
                return ResourceManager.GetString("BtnEditToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        internal static string BtnPasteText {
            get {
                return ResourceManager.GetString("BtnPasteText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste source from clipboard.
        /// </summary>
        internal static string BtnPasteToolTip {
            get {
                return ResourceManager.GetString("BtnPasteToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        internal static string BtnRemoveAllLinks {
            get {
                return ResourceManager.GetString("BtnRemoveAllLinks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove all links to source.
        /// </summary>
        internal static string BtnRemoveAllLinksToolTip {
            get {
                return ResourceManager.GetString("BtnRemoveAllLinksToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        internal static string BtnUpdate {
            get {
                return ResourceManager.GetString("BtnUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update source.
        /// </summary>
        internal static string BtnUpdateText {
            get {
                return ResourceManager.GetString("BtnUpdateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the selected links. Deleting a link will reset the link to its embedded content.
        /// </summary>
        internal static string BtnRemoveToolTip {
            get {
                return ResourceManager.GetString("BtnRemoveToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy links to clipboard.
        /// </summary>
        internal static string BtnCopyToClipboardToolTip {
            get {
                return ResourceManager.GetString("BtnCopyToClipboardToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validate after edit.
        /// </summary>
        internal static string CbxValidateAfterEditToolTip {
            get {
                return ResourceManager.GetString("CbxValidateAfterEditToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        internal static string LiveLinkTooltipAutomatic {
            get {
                return ResourceManager.GetString("LiveLinkTooltipAutomatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update will be made automaticly.
        /// </summary>
        internal static string LiveLinkTooltipAutomaticCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipAutomaticCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        internal static string LiveLinkTooltipConnected {
            get {
                return ResourceManager.GetString("LiveLinkTooltipConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link is alright, and attached to an element in a task.
        /// </summary>
        internal static string LiveLinkTooltipConnectedCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipConnectedCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Broken.
        /// </summary>
        internal static string LiveLinkTooltipBroken {
            get {
                return ResourceManager.GetString("LiveLinkTooltipBroken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link has referenced element that did not exist.
        /// </summary>
        internal static string LiveLinkTooltipBrokenCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipBrokenCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value.
        /// </summary>
        internal static string LiveLinkTooltipInvalidValue {
            get {
                return ResourceManager.GetString("LiveLinkTooltipInvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link referenced value has a valid scheme but were not of valid format but were not of valid format of a live link.
        /// </summary>
        internal static string LiveLinkTooltipInvalidValueCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipInvalidValueCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        internal static string LiveLinkTooltipManual {
            get {
                return ResourceManager.GetString("LiveLinkTooltipManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update will be made manually.
        /// </summary>
        internal static string LiveLinkTooltipManualCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipManualCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown state.
        /// </summary>
        internal static string LiveLinkTooltip {
            get {
                return ResourceManager.GetString("LiveLinkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link has not been validated.
        /// </summary>
        internal static string LiveLinkTooltipCollective {
            get {
                return ResourceManager.GetString("LiveLinkTooltipCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Source.
        /// </summary>
        internal static string EditResourceTooltip {
            get {
                return ResourceManager.GetString("EditResourceTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor for spliting html on specified properties on first level, example of query could be DefaultChildAttribute.html or DefaultChildAttribute.
        /// </summary>
        internal static string HtmlFilterTooltip {
            get {
                return ResourceManager.GetString("HtmlFilterTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Creation of image containing static image failed not able to send.&gt;.
        /// </summary>
        internal static string ImageCouldNotBeConvertedToPng {
            get {
                return ResourceManager.GetString("ImageCouldNotBeConvertedToPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} was changed from &apos;{1}&apos; to &apos;{2}&apos;.
        /// </summary>
        internal static string LinkValueChanged {
            get {
                return ResourceManager.GetString("LinkValueChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LiveLinks.
        /// </summary>
        internal static string LiveLinksCaption {
            get {
                return ResourceManager.GetString("LiveLinksCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live Links.
        /// </summary>
        internal static string LiveLinksDialogCaption {
            get {
                return ResourceManager.GetString("LiveLinksDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Source.
        /// </summary>
        internal static string LiveLinkOpenSourceTooltip {
            get {
                return ResourceManager.GetString("LiveLinkOpenSourceTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open source.
        /// </summary>
        internal static string LiveLinkOpenToolTip {
            get {
                return ResourceManager.GetString("LiveLinkOpenToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit source.
        /// </summary>
        internal static string LiveLinkEditToolTip {
            get {
                return ResourceManager.GetString("LiveLinkEditToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste source from clipboard.
        /// </summary>
        internal static string LiveLinkPasteToolTip {
            get {
                return ResourceManager.GetString("LiveLinkPasteToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update source.
        /// </summary>
        internal static string LiveLinkUpdateToolTip {
            get {
                return ResourceManager.GetString("LiveLinkUpdateToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Value&gt;.
        /// </summary>
        internal static string NoLiveLinkValue {
            get {
                return ResourceManager.GetString("NoLiveLinkValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste source.
        /// </summary>
        internal static string PasteResourceTooltip {
            get {
                return ResourceManager.GetString("PasteResourceTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to could not be edited.
        /// </summary>
        internal static string ReadOnlyEditFailure {
            get {
                return ResourceManager.GetString("ReadOnlyEditFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to could not open editor. Neither liveLinksExtension in section liveLinks in configurationFile or default editor associated the static content with an application.
        /// </summary>
        internal static string ReadOnlyEditFailureLink {
            get {
                return ResourceManager.GetString("ReadOnlyEditFailureLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to could not remove ReadOnly status see UnitName, ErrorMessage :.
        /// </summary>
        internal static string ReadOnlyEditFailureReadOnly {
            get {
                return ResourceManager.GetString("ReadOnlyEditFailureReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Url&gt;.
        /// </summary>
        internal static string RemarkInvalidUrl {
            get {
                return ResourceManager.GetString("RemarkInvalidUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Value&gt;.
        /// </summary>
        internal static string RemarkInvalidTargetComponent {
            get {
                return ResourceManager.GetString("RemarkInvalidTargetComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Value&gt;.
        /// </summary>
        internal static string RemarkInvalidTargetProperty {
            get {
                return ResourceManager.GetString("RemarkInvalidTargetProperty", resourceCulture);
            }
        }
     
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Value&gt;.
        /// </summary>
        internal static string RemarkInvalidTargetPropertyIndex {
            get {
                return ResourceManager.GetString("RemarkInvalidTargetPropertyIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invalid Value&gt;.
        /// </summary>
        internal static string RemarkInvalidTargetPropertyName {
            get {
                return ResourceManager.GetString("RemarkInvalidTargetPropertyName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Referenced link source.
        /// </summary>
        internal static string ResourceLinkHeader {
            get {
                return ResourceManager.GetString("ResourceLinkHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        internal static string SourceColumnHeader {
            get {
                return ResourceManager.GetString("SourceColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to was not converted to a LiveLink to allow utilization of LiveLinks add the following to your app.config &lt;connectionStrings&gt; ... &lt;/connectionStrings&gt; &lt;liveLinks defaultResourceExtension=&quot;html&quot;&gt; &lt;liveLinksExtensions&gt; &lt;add name=&quot;html&quot; provider=&quot;html&quot;/&gt; &lt;add name=&quot;png&quot; provider=&quot;image&quot;/&gt; &lt;add name=&quot;bmp&quot; provider=&quot;image&quot;/&gt; &lt;add name=&quot;jpeg&quot; provider=&quot;image&quot;/&gt; &lt;add name=&quot;jpg&quot; provider=&quot;image&quot;/&gt; &lt;!--add extens [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string StaticToLiveLinkConvertionError {
            get {
                return ResourceManager.GetString("StaticToLiveLinkConvertionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to was not converted to a LiveLink as the editor was canceled.
        /// </summary>
        internal static string StaticToLiveLinkConvertionInfo {
            get {
                return ResourceManager.GetString("StaticToLiveLinkConvertionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated.
        /// </summary>
        internal static string Succeeded {
            get {
                return ResourceManager.GetString("Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static content.
        /// </summary>
        internal static string TargetColumnHeader {
            get {
                return ResourceManager.GetString("TargetColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor for the url of linked content.
        /// </summary>
        internal static string UrlTooltip {
            get {
                return ResourceManager.GetString("UrlTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This file is used by other elements. Do you want to edit this file? To edit another file cancel this and choose another file from &apos;Used by&apos;  or choose &apos;Show information about other elements that use this file&apos; at the bottom of the list..
        /// </summary>
        internal static string WarningEditSourceUsed {
            get {
                return ResourceManager.GetString("WarningEditSourceUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing a numbers of files from a directory will create a respective liveLink for each of them could give german.
        /// </summary>
        internal static string ImportText {
            get {
                return ResourceManager.GetString("ImportText", resourceCulture);
            }
        }
      
        /// <summary>
        ///   Looks up a localized string similar to This content is not supported for PDF export so it will not be exported.
        /// </summary>
        internal static string NotSupportedForPdfExport {
            get {
                return ResourceManager.GetString("NotSupportedForPdfExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to remove the selected Link?.
        /// </summary>
        internal static string RemoveLiveLinkConfirmation {
            get {
                return ResourceManager.GetString("RemoveLiveLinkConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LiveLinks.
        /// </summary>
        internal static string RemoveLiveLinksCaption {
            get {
                return ResourceManager.GetString("RemoveLiveLinksCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to remove all Links from Source?.
        /// </summary>
        internal static string RemoveLiveLinksConfirmation {
            get {
                return ResourceManager.GetString("RemoveLiveLinksConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Live Link was successfully reset..
        /// </summary>
        internal static string RemoveOneLiveLinkSuccess {
            get {
                return ResourceManager.GetString("RemoveOneLiveLinkSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Live Links were successfully reset..
        /// </summary>
        internal static string RemoveLiveLinksSuccess {
            get {
                return ResourceManager.GetString("RemoveLiveLinksSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ** No Sources selected **.
        /// </summary>
        internal static string LiveLinksCountNoSource {
            get {
                return ResourceManager.GetString("LiveLinksCountNoSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Live Links selected. (All Live Links).
        /// </summary>
        internal static string LiveLinksCountMultipleSources {
            get {
                return ResourceManager.GetString("LiveLinksCountMultipleSources", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Live Links selected..
        /// </summary>
        internal static string LiveLinksCountOneSource {
            get {
                return ResourceManager.GetString("LiveLinksCountOneSource", resourceCulture);
            }
        }
    }
}
