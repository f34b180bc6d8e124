/*
 * Toolbar separator description that adds only a sort position.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public interface IToolbarSeparatorDescription : IUserInterfaceDescription
    {
        int OrderIndex { get; }
    }
}
