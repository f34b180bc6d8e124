/*
 * Declares an object exposing the sequence of markers attached to it.
 */
using System.Collections.Generic;

namespace Ixvivex.GraphMediator.UI.Marker
{
    public interface IMarkable
    {
        IEnumerable<IMarker> Markers { get; }
    }
}
