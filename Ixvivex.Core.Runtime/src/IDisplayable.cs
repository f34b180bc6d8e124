/*
 * Three display strings: an id, a name and a detailed name.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IDisplayable
    {
        string DisplayId { get; }

        string DisplayName { get; }

        string DetailedDisplayName { get; }
    }
}
