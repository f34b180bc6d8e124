/*
 * Declares an identifiable marker, configurable with its markable, with visibility and event
 * unregistration.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Marker
{
    public interface IMarker : IRuntimePart, IIdentifiable<string>, IConfigurable<IMarkable>
    {
        bool IsVisible { get; set; }

        void UnregisterEvents();
    }
}
