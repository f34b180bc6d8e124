/*
 * Manages live links by building one operation object per task (change tracking, creation,
 * opening, editing, property editing and resource URL change), attaching them to one shared
 * feedback object, and loading one extension per configured source type whose capabilities become
 * providers on those operations. Links are cached per source as weak references, so the cache
 * never keeps a link alive. Creation, first updates, and source or update-method changes reach
 * TrackLinkIfNecessary through callbacks given to CreateLinks. Tracker events reach
 * HandleTrackedChanges, which pushes state, value and source onto every live cached link. Updaters
 * and clipboard pasters are built new on each call from the registered extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Vellalia.Common.Core;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Internal;
using Vellalia.LiveLinks.Properties;

namespace Vellalia.LiveLinks
{
    public class LiveLinkService : ILiveLinkService, IDisposable
    {
        /// <summary>
        /// One list per source, keyed by LiveLinkSource equality (source type, name and scope), so
        /// separate source objects describing the same target share a list. Dead references are
        /// pruned lazily in HandleTrackedChanges, AddWeakLinkToCacheWithCleanup and
        /// NotifyLiveLinkSourceOrUpdateMethodChanged.
        /// </summary>
        private readonly Dictionary<LiveLinkSource, List<WeakReference>> m_LinksBySource
            = new Dictionary<LiveLinkSource, List<WeakReference>>();

        private readonly LiveLinkServiceConfiguration m_Configuration;
        private readonly TrackExternalChanges m_TrackExternalChanges;
        private readonly ILiveLinkFeedback m_Feedback;
        private readonly CreateLinks m_CreateLinks;
        private readonly OpenLiveLinkResources m_OpenLiveLinkResources;
        private readonly ILiveLinkEditor m_EditLinks;
        private readonly ILiveLinkPropertyEditor m_EditProperties;
        private readonly ChangeResourceUrl m_ChangeResourceUrl;
        /// <summary>
        /// At most one extension per source type; AddExtension throws on a second one.
        /// </summary>
        private readonly Dictionary<LiveLinkSourceType, ILiveLinkExtension> m_Extensions =
            new Dictionary<LiveLinkSourceType, ILiveLinkExtension>();

        private readonly ILog m_Log;
        private ILog Log => m_Log;

        public LiveLinkService(LiveLinkServiceConfiguration configuration, IFileHandler fileHandler = null,
            string supportAddress = null) : this(configuration, new Vellalia.Core.Logging.NullLog(), fileHandler, supportAddress)
        {
        }

        public LiveLinkService(LiveLinkServiceConfiguration configuration, ILog log,
            IFileHandler fileHandler = null, string supportAddress = null)
        {
            // Both optional arguments get defaults here because every extension constructor below
            // receives them.
            fileHandler = fileHandler ?? new DefaultFileHandler();
            supportAddress = supportAddress ?? Resources.DefaultSupportAddress;

            m_Configuration = configuration;
            m_Log = log;
            // Feedback must exist before the wiring calls and before extensions are constructed,
            // since both use it.
            m_Feedback = m_Configuration.CreateFeedback(m_Log);
            m_TrackExternalChanges = new TrackExternalChanges(configuration, m_Log);
            // These two callbacks are how created or first-updated links and source or
            // update-method changes reach the tracking cache.
            m_CreateLinks = new CreateLinks(m_Log, NotifyLiveLinkCreatedOrWasUpdatedFirstTime,
                NotifyLiveLinkSourceOrUpdateMethodChanged);
            m_OpenLiveLinkResources = new OpenLiveLinkResources(m_Log);
            m_EditLinks = m_Configuration.CreateEditor(m_Log, this);
            m_EditProperties = m_Configuration.CreatePropertyEditor(m_Log, this);
            m_ChangeResourceUrl = new ChangeResourceUrl(m_Log);

            // All six operations report results and failures.
            WireOperationResultFeedback(
                new ILiveLinkOperation[]
                {
                    m_TrackExternalChanges, m_CreateLinks, m_OpenLiveLinkResources, m_EditLinks, m_EditProperties,
                    m_ChangeResourceUrl
                }, enable: true);
            // Only these three operations report progress; the editors and the resource URL
            // changer get result and failure feedback only.
            WireOperationProgressFeedback(
                new ILiveLinkOperation[] {m_TrackExternalChanges, m_CreateLinks, m_OpenLiveLinkResources},
                enable: true);

            foreach (var configurationExtension in m_Configuration.Extensions)
            {
                // With throwOnError false, an unresolvable name yields null, which is turned into
                // an exception naming both the type string and the source type.
                Type implementationType = Type.GetType(configurationExtension.Implementation, throwOnError: false);
                if (implementationType == null)
                {
                    throw new InvalidOperationException(
                        $"Failed to get type '{configurationExtension.Implementation}' of extension configuration implementation {configurationExtension.SourceType}.");
                }

                // The implementation type needs a public constructor accepting these five
                // arguments in this order. Extensions are added in configuration order.
                var extension = (ILiveLinkExtension) Activator.CreateInstance(implementationType, m_Log, m_Feedback,
                    m_Configuration, fileHandler, supportAddress);
                AddExtension(configurationExtension.SourceType, extension);
            }

            // TrackerChanged is subscribed only here, so without a trigger HandleTrackedChanges is
            // never reached from this class.
            if (configuration.SupportsExternalChangeTrackerTrigger)
            {
                m_TrackExternalChanges.ConfigureTrigger(configuration.CreateExternalChangeTrackerTrigger());
                m_TrackExternalChanges.TrackerChanged += TrackExternalChangesOnChangeTracked;
            }
        }

        public event EventHandler<LiveLinkCreatedEventArgs> LiveLinkCreated;

        /// <summary>
        /// These handlers are copied onto each updater when CreateUpdater runs, so assigning them
        /// later does not affect updaters that already exist.
        /// </summary>
        public EventHandler<LiveLinkOperationExecutingEventArgs> UpdaterExecuting;
        public EventHandler<LiveLinkOperationExecutedEventArgs> UpdaterExecuted;

        private void TrackExternalChangesOnChangeTracked(object sender, ExternalChangeTrackerChangedEventArgs args)
        {
            foreach (ExternalChange externalChange in args.Changes)
            {
                HandleTrackedChanges(externalChange);
            }
        }

        /// <summary>
        /// Applies one external change to every cached link of its source, then drops the source's
        /// entry and stops tracking once no live link remains.
        /// </summary>
        private void HandleTrackedChanges(ExternalChange args)
        {
            if (m_LinksBySource.TryGetValue(args.Source, out List<WeakReference> weakLinks))
            {
                // Iterates over a snapshot because dead references are removed from weakLinks
                // inside the loop.
                foreach (WeakReference weakLink in weakLinks.ToArray())
                {
                    // Target is read before IsAlive, so when IsAlive is true the local holds a
                    // strong reference. If collection happens between the two reads, link is null
                    // and IsAlive is false, which takes the removal branch.
                    IManagedLiveLink link = weakLink.Target as IManagedLiveLink;
                    if (weakLink.IsAlive)
                    {
                        if (link == null)
                        {
                            throw new InvalidOperationException(
                                "Internal Error: A weak referenced livelink which is alive must support IManagedLiveLink.");
                        }

                        // Manual links get no state, value or source change from the tracker.
                        if (link.UpdateMethod == LiveLinkUpdateMethod.Manual)
                        {
                            continue;
                        }

                        // Example: a link that is not Broken, NotTracked or InvalidValue, with
                        // ResourceIsLive true and ValueIsLive false, becomes OutOfDate. If
                        // ResourceIsLive is false, it becomes Broken whatever ValueIsLive says.
                        if (link.State != LiveLinkState.Broken &&
                            link.State != LiveLinkState.NotTracked &&
                            link.State != LiveLinkState.InvalidValue ||
                            StateIsInvalidButWillBeUpdatedByValueChanged(args, link))
                        {
                            // Links with a InvalidValue state have not newer value, so a notification is completly unnecessary.  
                            link.State = args.ResourceIsLive
                                ? args.ValueIsLive ? LiveLinkState.IsUpToDate : LiveLinkState.OutOfDate
                                : LiveLinkState.Broken;
                        }

                        // Value and source are applied regardless of state, including for Broken
                        // and NotTracked links.
                        if (args.ValueChanged)
                        {
                            link.Value = args.ChangedValue;
                        }

                        if (args.SourceChanged)
                        {
                            link.Source = args.ChangedSource;
                        }
                    } else
                    {
                        weakLinks.Remove(weakLink);
                    }
                }

                if (weakLinks.Count == 0)
                {
                    m_LinksBySource.Remove(args.Source);
                    m_TrackExternalChanges.StopTracking(args.Source);
                }
            }
            else
            {
                // A change for a source with no cache entry only stops its tracking.
                m_TrackExternalChanges.StopTracking(args.Source);
            }
        }

        /// <summary>
        /// True only for an InvalidValue link whose value really differs from the changed value.
        /// Example: Value 5 with ChangedValue 7 gives true; 5 with 5, or null with null, gives
        /// false.
        /// </summary>
        private static bool StateIsInvalidButWillBeUpdatedByValueChanged(ExternalChange args, IManagedLiveLink link)
        {
            if (link.State == LiveLinkState.InvalidValue && args.ValueChanged)
            {
                return link.Value == null && args.ChangedValue != null ||
                       link.Value != null && args.ChangedValue == null ||
                       link.Value != null && !link.Value.Equals(args.ChangedValue);
            }

            return false;
        }

        private void WireOperationResultFeedback(IEnumerable<ILiveLinkOperation> liveLinkOperationFeedbacks,
            bool enable)
        {
            foreach (ILiveLinkOperation operation in liveLinkOperationFeedbacks)
            {
                WireOperationResultFeedback(operation, enable);
            }
        }

        /// <summary>
        /// Result and failure feedback are always added or removed together.
        /// </summary>
        private void WireOperationResultFeedback(ILiveLinkOperation operation, bool enable)
        {
            if (enable)
            {
                m_Feedback.GiveResultFeedbackFor(operation);
                m_Feedback.GiveOperationFailedFeedbackFor(operation);
            }
            else
            {
                m_Feedback.RemoveResultFeedbackFrom(operation);
                m_Feedback.RemoveOperationFailedFeedbackFrom(operation);
            }
        }

        private void WireOperationProgressFeedback(IEnumerable<ILiveLinkOperation> operations, bool enable)
        {
            foreach (ILiveLinkOperation operation in operations)
            {
                WireOperationProgressFeedback(operation, enable);
            }
        }

        private void WireOperationProgressFeedback(ILiveLinkOperation operation, bool enable)
        {
            if (enable)
            {
                m_Feedback.GiveProgressFeedbackFor(operation);
            }
            else
            {
                m_Feedback.RemoveProgressFeedbackFrom(operation);
            }
        }

        private void AddExtension(LiveLinkSourceType sourceType, ILiveLinkExtension extension)
        {
            if (m_Extensions.ContainsKey(sourceType))
            {
                string errorMessage = $"Internal error: A livelink extension for source type '{sourceType.Id}' was already added before.";
                Log.Error(errorMessage);
                throw new InvalidOperationException(errorMessage);
            }

            m_Extensions.Add(sourceType, extension);
            ConfigureProviders(sourceType, extension);
        }

        /// <summary>
        /// Only four capabilities become providers here. Update and clipboard providers are created
        /// per call in CreateUpdater and CreatePasteFromClipboard.
        /// </summary>
        private void ConfigureProviders(LiveLinkSourceType sourceType, ILiveLinkExtension extension)
        {
            if (extension.SupportsExternalChangeTracking)
            {
                m_TrackExternalChanges.AddProvider(sourceType, extension.CreateExternalChangeTracker());
            }

            if (extension.SupportsCreateSource)
            {
                m_CreateLinks.AddProvider(sourceType, extension.CreateSourceCreator());
            }

            if (extension.SupportsDisplayResource)
            {
                m_OpenLiveLinkResources.AddProvider(sourceType, extension.CreateOpenResources());
            }

            if (extension.SupportsChangeResource)
            {
                m_ChangeResourceUrl.AddProvider(sourceType, extension.CreateResourceChanger());
            }
        }

        /// <summary>
        /// Returns the single shared CreateLinks instance, not a new one.
        /// </summary>
        public ICreateLiveLinks CreateCreator()
        {
            return m_CreateLinks;
        }

        /// <summary>
        /// Each call builds a new updater. It receives the tracker's pause factory and the wiring
        /// methods so it can switch feedback on and off for itself.
        /// </summary>
        public IUpdateLiveLinks CreateUpdater()
        {
            var updateLinks = new UpdateLinks(m_Log, m_TrackExternalChanges.CreatePause, WireOperationResultFeedback,
                WireOperationProgressFeedback);

            // Only extensions with SupportsUpdate contribute an update provider.
            foreach (KeyValuePair<LiveLinkSourceType, ILiveLinkExtension> extension in m_Extensions)
            {
                if (extension.Value.SupportsUpdate)
                {
                    updateLinks.AddProvider(extension.Key, extension.Value.CreateUpdater());
                }
            }

            if (UpdaterExecuting != null)
            {
                updateLinks.Executing += UpdaterExecuting;
            }

            if (UpdaterExecuted != null)
            {
                updateLinks.Executed += UpdaterExecuted;
            }

            return updateLinks;
        }

        /// <summary>
        ///     Opens livelinks and their sources at the given navigation target
        /// </summary>
        /// <param name="links">The livelink collection to open.</param>
        /// <param name="navigateTo">The navigation target for livelinks and their source.</param>
        public void Open(IEnumerable<ILiveLink> links, NavigateTo navigateTo)
        {
            m_OpenLiveLinkResources.Open(links, navigateTo);
        }

        public ILiveLinkFeedback Feedback
        {
            get { return m_Feedback; }
        }

        /// <summary>
        /// Uses a new default operation configuration.
        /// </summary>
        public virtual IPasteFromClipboard CreatePasteFromClipboard()
        {
            return CreatePasteFromClipboard(new LiveLinksOperationConfiguration());
        }

        public IPasteFromClipboard CreatePasteFromClipboard(LiveLinksOperationConfiguration configuration)
        {
            var pasteFromClipboard = new PasteFromClipboard(m_Log, WireOperationResultFeedback,
                WireOperationProgressFeedback, m_Feedback, configuration);

            foreach (KeyValuePair<LiveLinkSourceType, ILiveLinkExtension> extension in m_Extensions)
            {
                if (extension.Value.SupportsClipboard)
                {
                    // Clipboard providers get the shared creator, so pasted links go through the
                    // same creation callbacks.
                    pasteFromClipboard.AddProvider(extension.Key,
                        extension.Value.CreateClipboardSupport(m_CreateLinks));
                }
            }

            return pasteFromClipboard;
        }

        /// <summary>
        /// LiveLinkCreated is raised after creation, with whatever the creator returned.
        /// </summary>
        public ILiveLink CreateFromXml(XmlReader xmlReader, string liveLinkElementName)
        {
            ILiveLink liveLink = m_CreateLinks.FromXml(xmlReader, liveLinkElementName);
            RaiseLiveLinkCreated(liveLink);
            return liveLink;
        }

        public ILiveLink CreateFromSource(LiveLinkSource source, LiveLinkUpdateMethod updateMethod, object value)
        {
            ILiveLink liveLink = m_CreateLinks.FromSource(source, updateMethod, value);
            RaiseLiveLinkCreated(liveLink);
            return liveLink;
        }

        public void EditProperties(ILiveLink link, LiveLinksOperationConfiguration configuration)
        {
            m_EditProperties.Edit(link, configuration);
        }

        public bool Edit(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration)
        {
            return m_EditLinks.Edit(links, configuration);
        }

        public bool EditResource(string title, LiveLinksOperationConfiguration configuration,
            LiveLinkSource original, out LiveLinkSource changed)
        {
            return m_ChangeResourceUrl.Change(title, configuration, original, out changed);
        }

        /// <summary>
        /// A null link is ignored; otherwise the configured strategy decides, as it does for
        /// created links.
        /// </summary>
        public void StartTracking(ILiveLink liveLink)
        {
            if (liveLink == null)
            {
                return;
            }

            TrackLinkIfNecessary(liveLink);
        }

        public void StopTracking(ILiveLink liveLink)
        {
            if (liveLink == null)
            {
                return;
            }

            if (m_LinksBySource.TryGetValue(liveLink.Source, out List<WeakReference> weakReferences))
            {
                // Removes every reference whose target equals the link. Dead references are left
                // for the other pruning paths.
                weakReferences.RemoveAll(x => Equals(x.Target, liveLink));
                if (weakReferences.Count == 0)
                {
                    m_LinksBySource.Remove(liveLink.Source);
                    m_TrackExternalChanges.StopTracking(liveLink.Source);
                }
            }
        }

        private void NotifyLiveLinkCreatedOrWasUpdatedFirstTime(LiveLink link)
        {
            TrackLinkIfNecessary(link);
        }

        /// <summary>
        /// Caches the link if the strategy allows, then either copies state from an earlier
        /// non-manual link of the same source or starts tracking that source.
        /// </summary>
        private void TrackLinkIfNecessary(ILiveLink link)
        {
            if (!StrategySaysTrackThisLink(link))
            {
                return;
            }

            // If all earlier references were dead, this stops tracking and returns null, so the
            // branch below starts tracking again for the new link.
            AddWeakLinkToCacheWithCleanup(link, out ILiveLink existingLink);

            // Manual links are cached but never start tracking and never get a copied state.
            if (link.UpdateMethod != LiveLinkUpdateMethod.Manual)
            {
                if (existingLink != null)
                {
                    // Take the state from an existing link with the same source.
                    // The existing link, got its state from the tracker before.

                    ((IManagedLiveLink)link).State = existingLink.State;
                }
                else
                {
                    // Reached when no earlier non-manual link for this source survives.
                    m_TrackExternalChanges.StartTracking(link.Source);
                }
            }
        }

        /// <summary>
        /// Under AfterFirstUpdate, a link that has not attempted an update is skipped. It enters
        /// the cache only when the creation callback fires again after an update.
        /// </summary>
        private bool StrategySaysTrackThisLink(ILiveLink link)
        {
            switch (m_Configuration.TrackExternalChangeStrategy)
            {
                case TrackExternalChangeStrategy.Never:
                    return false;
                case TrackExternalChangeStrategy.AfterCreation:
                    return true;
                case TrackExternalChangeStrategy.AfterFirstUpdate:
                    return link.UpdateAttempted;
                default:
                    throw new ArgumentOutOfRangeException(
                        $"Unexpected value '{m_Configuration.TrackExternalChangeStrategy}' for '{typeof(TrackExternalChangeStrategy).Name}'.");
            }
        }

        /// <summary>
        /// Adds a weak reference for the link under its source and returns the first surviving
        /// earlier non-manual link for that source, or null. When all earlier references were dead, tracking
        /// of the source is stopped. The list stays in the dictionary and receives the new entry.
        /// </summary>
        private void AddWeakLinkToCacheWithCleanup(ILiveLink link, out ILiveLink firstCachedLinkForSameSourceOrNull)
        {
            firstCachedLinkForSameSourceOrNull = null;
            if (m_LinksBySource.TryGetValue(link.Source, out List<WeakReference> weakReferences))
            {
                weakReferences.RemoveAll(x => x.Target == null);
                if (weakReferences.Count == 0)
                {
                    m_TrackExternalChanges.StopTracking(link.Source);
                }
                else
                {
                    // This is null when every surviving link is Manual, or if a target is collected
                    // between pruning and this read.
                    firstCachedLinkForSameSourceOrNull = weakReferences.Select(x => x.Target as ILiveLink)
                        .FirstOrDefault(x => x != null && x.UpdateMethod != LiveLinkUpdateMethod.Manual);
                }
            }
            else
            {
                weakReferences = new List<WeakReference>();
                m_LinksBySource.Add(link.Source, weakReferences);
            }

            weakReferences.Add(new WeakReference(link));
        }

        /// <summary>
        /// A collected target counts as not manual, so one dead entry keeps tracking of the old
        /// source alive.
        /// </summary>
        private static bool WeakReferencedLinkWantsManualUpdate(WeakReference weakReference)
        {
            ILiveLink link = weakReference.Target as ILiveLink;
            return link != null && link.UpdateMethod == LiveLinkUpdateMethod.Manual;
        }

        private static bool WeakReferencedLinkWantsAutomaticUpdate(WeakReference weakReference)
        {
            ILiveLink link = weakReference.Target as ILiveLink;
            return link != null && link.UpdateMethod == LiveLinkUpdateMethod.Automatic;
        }

        /// <summary>
        /// Removes the link and any dead references from the old source's list, stops tracking that
        /// source when no non-manual link is left there, then re-tracks the link under its current
        /// source. If oldValue equals the current source, the entry is removed and then added back
        /// by the final call.
        /// </summary>
        private void NotifyLiveLinkSourceOrUpdateMethodChanged(LiveLink link, LiveLinkSource oldValue)
        {
            if (m_LinksBySource.TryGetValue(oldValue, out List<WeakReference> weakReferences))
            {
                weakReferences.RemoveAll(r => r.Target == link || r.Target == null);

                if (weakReferences.Count == 0)
                {
                    m_LinksBySource.Remove(oldValue);
                }

                if (weakReferences.Count == 0 || weakReferences.All(WeakReferencedLinkWantsManualUpdate))
                {
                    m_TrackExternalChanges.StopTracking(oldValue);
                }
            }

            TrackLinkIfNecessary(link);
        }

        /// <summary>
        /// Only the change tracker is disposed; the other operations and extensions are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            m_TrackExternalChanges.Dispose();
        }

        private void RaiseLiveLinkCreated(ILiveLink liveLink)
        {
            LiveLinkCreated?.Invoke(this, new LiveLinkCreatedEventArgs(liveLink));
        }
    }
}
