/*
 * Delegate type of the ListChanging event, passing the sender and a ListChangingEventArgs.
 */
namespace Ixvivex.DomainModel.Default
{
    public delegate void ListChangingEventHandler(object sender, ListChangingEventArgs e);
}
