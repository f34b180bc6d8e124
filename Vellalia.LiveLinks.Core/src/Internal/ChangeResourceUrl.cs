using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Lets the resource editor of the source's type choose a new source.
    /// </summary>
    internal class ChangeResourceUrl : LiveLinkOperation<ILiveLinkResourceEditor>
    {
        public ChangeResourceUrl(ILog log)
            : base(log)
        {
        }

        public override string OperationDisplayText
        {
            get { return Messages.ChangeResourceOperation(); }
        }

        /// <summary>
        /// Without an editor for the source's type nothing changes, and the failure is reported as
        /// the operation's result.
        /// </summary>
        public bool Change(string title, LiveLinksOperationConfiguration configuration, LiveLinkSource original, out LiveLinkSource changed)
        {
            if (TryGetProvider(original.SourceType, out ILiveLinkResourceEditor provider))
            {
                return provider.Edit(title, configuration, original, out changed);
            }

            OnExecuted(CreateNoProviderResult());
            changed = null;
            return false;
        }
    }
}
