/*
 * Double-click description that adds the id of its context.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public interface IDoubleClickDescription : IUserInterfaceDescription
    {
        string ContextId { get; }
    }
}
