/*
 * Declares a type that exposes a readable and writable IMemento property.
 */
namespace Vellalia.Common.Core.Memento
{
    public interface IMementoSupporter
    {
        IMemento Memento
        {
            get; set;
        }
    }
}
