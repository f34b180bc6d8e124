/*
 * Exposes a converted form of itself as an untyped object.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IConvertibleObject
    {
        object ConvertedObject { get; }
    }
}
