/*
 * Base configuration for help components; it keeps the extension id given to its constructor,
 * settable only inside this class.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.UA.Help
{
    public class HelpSystemComponentConfiguration
    {
        public string Id
        {
            get;
            private set;
        }

        public HelpSystemComponentConfiguration(string extensionId)
        {
            Id = extensionId;
        }
    }
}
