/*
 * Kinds of change reported for a set of input bindings.
 */
namespace Ixvivex.UI.InputBindings
{
    public enum BindingManagerChangedType
    {
        Reset = 0,
        BindingAdded = 1,
        BindingRemoved = 2,
        BindingChanged = 3,
    }
}
