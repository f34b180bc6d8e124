/*
 * An executable action with an id and a description; CanExecute and Execute both receive an
 * ActionParameterContainer.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public interface IAction
    {
        ActionId Id { get; }
        string Description { get; }
        ActionResult Execute(ActionParameterContainer parameters);
        bool CanExecute(ActionParameterContainer parameters);
    }
}
