/*
 * An untyped Id hidden from property grids and from IntelliSense.
 */
using System.ComponentModel;

namespace Ixvivex.Core.Runtime
{
    public interface IIdentifiable
    {
        [Browsable(false)]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        object Id { get; }
    }
}
