/*
 * Holds one constant string key naming the active input binding manager context.
 */
namespace Ixvivex.UI.InputBindings
{
    public static class InputBindingContext
    {
        public const string ContextId = "Ixvivex.UI.InputBindings.ActiveInputBindingManager";
    }
}
