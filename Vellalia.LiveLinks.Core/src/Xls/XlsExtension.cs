/*
 * Stores the services it is constructed with in read-only protected properties for derived
 * extensions and leaves most capability flags and factories abstract. It serves as its own source
 * creator: CreateSourceCreator returns this, and the interface's FromXml hands the reader to
 * XlsSource.FromXml.
 */
using System;
using System.Xml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// Base of the spreadsheet extensions. The service creates them by reflection with exactly the
    /// constructor arguments below. Sources are read back from XML here; changing the resource and
    /// the clipboard are off unless a derived extension supplies them.
    /// </summary>
    public abstract class XlsExtension : ILiveLinkExtension, ICreateLiveLinkSources
    {
        /// <summary>
        /// Arguments are stored as given, with no null checks, so a null argument only surfaces
        /// when a derived class uses the matching property.
        /// </summary>
        protected XlsExtension(ILog log, ILiveLinkFeedback feedback, LiveLinkServiceConfiguration configuration, IFileHandler fileHandler, string supportAddress)
        {
            Log = log;
            Feedback = feedback;
            Configuration = configuration;
            FileHandler = fileHandler;
            SupportAddress = supportAddress;
        }

        protected ILog Log { get; private set; }

        protected ILiveLinkFeedback Feedback { get; private set; }

        protected LiveLinkServiceConfiguration Configuration { get; private set; }

        protected IFileHandler FileHandler { get; private set; }

        protected string SupportAddress { get; private set; }

        /// <summary>
        /// An override that returns true must also override CreateResourceChanger, because the base
        /// version throws.
        /// </summary>
        public virtual bool SupportsChangeResource
        {
            get { return false; }
        }

        public abstract bool SupportsExternalChangeTracking { get; }

        public abstract bool SupportsUpdate { get; }

        public abstract bool SupportsCreateSource { get; }

        public abstract bool SupportsDisplayResource { get; }

        /// <summary>
        /// Even while this stays false, CreateClipboardSupport is abstract, so every derived
        /// extension must still implement it.
        /// </summary>
        public virtual bool SupportsClipboard
        {
            get { return false; }
        }

        public abstract IUpdateLiveLinks CreateUpdater();

        public virtual ICreateLiveLinkSources CreateSourceCreator()
        {
            return this;
        }

        public abstract IOpenLiveLinkResources CreateOpenResources();

        public abstract ICreateLiveLinksFromClipboard CreateClipboardSupport(ICreateLiveLinks createLinks);

        public abstract ITrackExternalChanges CreateExternalChangeTracker();

        public virtual ILiveLinkResourceEditor CreateResourceChanger()
        {
            throw new NotSupportedException("Internal error: Extension does not support changing the resource. Use SupportsChangeResource to avoid this error.");
        }

        /// <summary>
        /// The reader must be at a source element written by XlsSource.WriteXmlSourceElement,
        /// because the parse reads only that element's attributes.
        /// </summary>
        LiveLinkSource ICreateLiveLinkSources.FromXml(XmlReader reader)
        {
            return XlsSource.FromXml(reader);
        }
    }
}
