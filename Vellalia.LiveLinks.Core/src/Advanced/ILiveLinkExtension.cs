/*
 * Describes an extension through six Supports flags and six factory methods. Each factory creates
 * one kind of helper: an updater, a source creator, a resource opener, clipboard support, a change
 * tracker or a resource editor.
 */
namespace Vellalia.LiveLinks.Advanced
{
  public interface ILiveLinkExtension
  {
    bool SupportsChangeResource { get; }

    bool SupportsExternalChangeTracking { get; }

    bool SupportsUpdate { get; }

    bool SupportsCreateSource { get; }

    bool SupportsDisplayResource { get; }

    bool SupportsClipboard { get; }

    IUpdateLiveLinks CreateUpdater();

    ICreateLiveLinkSources CreateSourceCreator();

    IOpenLiveLinkResources CreateOpenResources();

    /// <summary>
    /// Clipboard support receives an ICreateLiveLinks so that it can build links.
    /// </summary>
    ICreateLiveLinksFromClipboard CreateClipboardSupport(ICreateLiveLinks createLinks);

    ITrackExternalChanges CreateExternalChangeTracker();

    ILiveLinkResourceEditor CreateResourceChanger();
  }
}
