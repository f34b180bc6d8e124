/*
 * Registers an experimental tooltip help provider whose PrepareContextData and Configure both do
 * nothing, so any help context passed to it is left unchanged.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Internal.UA.Help
{
  [HelpProviderAttribute("ixvivex.ui.ua.help.providers.toolTip", "ixvivex.ui.internal", typeof(ToolTipHelpProvider), Name = "ToolTip Help Provider")]
  [Experimental]
  internal sealed class ToolTipHelpProvider : IHelpProvider, IConfigurable<HelpProviderConfigurationData>
  {
    public void PrepareContextData(IHelpContext helpContext)
    {      
    }

    public void Configure(HelpProviderConfigurationData componentData)
    {
      //Not supported
    }

  }
}
