/*
 * Kinds of list change: an item being added, changed or deleted, or a reset of the whole list.
 */
namespace Ixvivex.DomainModel.Default
{
    public enum ListChangingType
    {
        ItemAdding,
        ItemChanging,
        ItemDeleting,
        Reset
    }
}
