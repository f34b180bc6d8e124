/*
 * Says whether a ProjectActivationChanged event reports an activation or a deactivation.
 */
namespace Vellalia.Umberto.Project
{
    public enum ActivationType
    {
        Projectactivated,
        Projectdeactivated
    }
}
