/*
 * Holds a help presenter and configures it once, in the constructor, before any caller reaches it
 * through HelpPresenter.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
    internal class HelpPresenterWrapper
    {
        public IHelpPresenter HelpPresenter { get; private set; }

        public HelpPresenterWrapper(IHelpPresenter helpPresenter, HelpPresenterConfigurationData configurationData)
        {
            this.HelpPresenter = helpPresenter;
            HelpPresenter.Configure(configurationData);
        }
    }
}
