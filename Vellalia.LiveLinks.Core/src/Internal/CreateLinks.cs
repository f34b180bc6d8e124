using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Builds every link of the service, from a source or from the XML that
    /// <see cref="ILiveLink.WriteXmlContent"/> wrote; sources are read back by the extension of their
    /// type. Each new link is announced through the created callback.
    /// </summary>
    internal class CreateLinks : LiveLinkOperation<ICreateLiveLinkSources>, ICreateLiveLinks
    {
        private readonly Action<LiveLink> m_NotifyCreatedOrUpdatedFirstTime;
        private readonly Action<LiveLink, LiveLinkSource> m_NotifySourceOrUpdateMethodChanged;

        public CreateLinks(ILog log, Action<LiveLink> notifyCreatedOrUpdatedFirstTime,
            Action<LiveLink, LiveLinkSource> notifySourceOrUpdateMethodChanged)
            : base(log)
        {
            m_NotifyCreatedOrUpdatedFirstTime = notifyCreatedOrUpdatedFirstTime;
            m_NotifySourceOrUpdateMethodChanged = notifySourceOrUpdateMethodChanged;
        }

        public override string OperationDisplayText
        {
            get { return Messages.CreateLiveLinksOperation(); }
        }

        public ILiveLink FromSource(LiveLinkSource source, LiveLinkUpdateMethod updateMethod, object value)
        {
            var link = new LiveLink(source, updateMethod, value, m_NotifyCreatedOrUpdatedFirstTime, m_NotifySourceOrUpdateMethodChanged);
            m_NotifyCreatedOrUpdatedFirstTime(link);
            return link;
        }

        /// <summary>
        /// Reads the element named tagname. A source without type is the empty source; a source of a
        /// type no extension reads is kept as it was written, so it is saved back unchanged.
        /// </summary>
        public ILiveLink FromXml(XmlReader reader, string tagname)
        {
            if (!reader.IsStartElement(tagname))
            {
                reader.ReadToFollowing(tagname);
            }
            var element = (XElement)XNode.ReadFrom(reader);

            var updateMethod = (LiveLinkUpdateMethod)Enum.Parse(typeof(LiveLinkUpdateMethod), (string)element.Element("updateMethod"));
            XElement valueElement = element.Element("value");
            object value = valueElement == null
                ? null
                : Convert.ChangeType(valueElement.Value, Type.GetType((string)valueElement.Attribute("type")), CultureInfo.InvariantCulture);

            return FromSource(ReadSource(element.Element("source")), updateMethod, value);
        }

        private LiveLinkSource ReadSource(XElement sourceElement)
        {
            var typeId = (string)sourceElement.Attribute("type");
            if (typeId == null)
            {
                return LiveLinkSource.Empty;
            }

            var sourceType = new LiveLinkSourceType(typeId);
            if (TryGetProvider(sourceType, out ICreateLiveLinkSources provider))
            {
                using (XmlReader sourceReader = sourceElement.CreateReader())
                {
                    return provider.FromXml(sourceReader);
                }
            }

            Log.Warn<CreateLinks>(Messages.CreateLiveLinksFromXmlFailedDueToUnknownSourceType(typeId));
            return new LiveLinkSource.UnknownLiveLinkSource(sourceType, sourceElement.ToString(SaveOptions.DisableFormatting));
        }
    }
}
