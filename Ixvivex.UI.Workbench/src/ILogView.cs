using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// A log view is configured twice: once with its listener and once with the view part that
    /// hosts it.
    /// </summary>
    public interface ILogView : IConfigurable<ILogViewListener>, IConfigurable<IViewPart>
    {
        /// <summary>
        /// Gets the log listener attaches to the log view.
        /// </summary>
        ILogViewListener Listener { get; }
    }
}
