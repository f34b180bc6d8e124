/*
 * Splits the given links by source type, hands each group to the opener registered for that type
 * and reports every link of a group as succeeded or failed by that group's single result.
 * Executing is raised before any group is opened and Executed after all of them, with one result
 * passed on as it is and several combined into a composite.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Opens the resources of links through the opener of each source type.
    /// </summary>
    internal class OpenLiveLinkResources : LiveLinkOperation<IOpenLiveLinkResources>, IOpenLiveLinkResources
    {
        public OpenLiveLinkResources(ILog log)
            : base(log)
        {
        }

        public override string OperationDisplayText
        {
            get { return Messages.OpenLiveLinksOperation(); }
        }

        /// <summary>
        /// A link counts as processed with the outcome of its source type's opener.
        /// </summary>
        public ILiveLinkOperationResult Open(IEnumerable<ILiveLink> liveLinks, NavigateTo navigateTo)
        {
            // Materialized once, so the links raised with Executing are the same ones grouped
            // below and the input is enumerated only once.
            List<ILiveLink> links = liveLinks.ToList();
            OnExecuting(links);

            var results = new List<ILiveLinkOperationResult>();
            foreach (IGrouping<LiveLinkSourceType, ILiveLink> linksOfType in links.GroupBy(x => x.Source.SourceType))
            {
                // A type without a registered opener still yields a result through
                // CreateNoProviderResult, so its links are reported as failed or succeeded like
                // any other.
                ILiveLinkOperationResult result = TryGetProvider(linksOfType.Key, out IOpenLiveLinkResources provider)
                    ? provider.Open(linksOfType, navigateTo)
                    : CreateNoProviderResult();
                results.Add(result);

                foreach (ILiveLink link in linksOfType)
                {
                    OnDataProcessed(this, new LiveLinkOperationDataProcessedEventArgs(link,
                        result.Succeeded ? OperationDataProcessState.Succeeded : OperationDataProcessState.Failed));
                }
            }

            // For example, links of two source types give two results, which are combined into one
            // composite; links of one type return that opener's result unchanged. With no links
            // the list is empty and a composite of zero results is made.
            ILiveLinkOperationResult openResult = results.Count == 1 ? results[0] : LiveLinkOperationResult.CreateComposite(results);
            OnExecuted(openResult);
            return openResult;
        }
    }
}
