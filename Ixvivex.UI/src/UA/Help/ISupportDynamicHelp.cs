/*
 * Implemented by components whose dynamic help can be switched on and off.
 */
namespace Ixvivex.UI.UA.Help
{
    public interface ISupportDynamicHelp
    {
        void ActivateDynamicHelp();

        void DeactivateDynamicHelp();
    }
}
