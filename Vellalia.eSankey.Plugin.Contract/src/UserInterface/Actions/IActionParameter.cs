/*
 * Describes a parameter handed to an action: the action's id, the user interface description it
 * came through, and typed lookup of values by id.
 */
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    /// <summary>
    ///     Base interface for every ActionParameter.
    /// </summary>
    public interface IActionParameter
    {
        ActionId ActionId { get; }

        IUserInterfaceDescription UserInterfaceDescription { get; }

        bool TryGetParameter<T>(string parameterId, out T parameter);
    }
}
