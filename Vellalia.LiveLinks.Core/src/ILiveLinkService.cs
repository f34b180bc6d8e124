/*
 * Disposable central entry point for live links. It creates updaters, links and paste helpers,
 * exposes Feedback and the LiveLinkCreated event, and opens and edits links. It also starts or
 * stops tracking one link at a time.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkService : IDisposable
  {
    IUpdateLiveLinks CreateUpdater();

    ILiveLink CreateFromXml (XmlReader xmlReader, string liveLinkElementName);

    ILiveLink CreateFromSource (LiveLinkSource source, LiveLinkUpdateMethod updateMethod, object value);

    Advanced.ILiveLinkFeedback Feedback { get; }

    event EventHandler<LiveLinkCreatedEventArgs> LiveLinkCreated;

    /// <summary>
    /// Paste helper without a configuration argument; the overload below takes an explicit
    /// configuration.
    /// </summary>
    IPasteFromClipboard CreatePasteFromClipboard ();

    IPasteFromClipboard CreatePasteFromClipboard (LiveLinksOperationConfiguration configuration);

    void Open(IEnumerable<ILiveLink> links, NavigateTo navigateTo);

    bool Edit(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration);

    void EditProperties(ILiveLink link, LiveLinksOperationConfiguration configuration);

    bool EditResource (string title, LiveLinksOperationConfiguration configuration, LiveLinkSource original, out LiveLinkSource changed);

    /// <summary>
    /// Tracking here works on a single link, whereas ITrackExternalChanges takes sets of sources.
    /// </summary>
    void StartTracking(ILiveLink liveLink);

    void StopTracking(ILiveLink liveLink);
  }
}
