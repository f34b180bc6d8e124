using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpProvider interface.
    /// </summary>
    public interface IHelpProvider : IConfigurable<HelpProviderConfigurationData>
    {
        /// <summary>
        /// Prepares help context data.
        /// </summary>
        /// <param name="helpContext">Help context instance that contains help index data.</param>
        void PrepareContextData(IHelpContext helpContext);
    }
}
