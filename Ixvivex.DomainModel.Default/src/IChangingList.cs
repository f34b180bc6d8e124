/*
 * Exposes a ListChanging event for lists that announce changes through ListChangingEventHandler.
 */
namespace Ixvivex.DomainModel.Default
{
    public interface IChangingList
    {
        event ListChangingEventHandler ListChanging;
    }
}
