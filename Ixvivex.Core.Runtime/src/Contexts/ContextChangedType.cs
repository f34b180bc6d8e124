namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// The kind of change of an <see cref="IContext"/>.
    /// </summary>
    public enum ContextChangedType
    {
        /// <summary>
        /// The context has been activated or deactivated.
        /// </summary>
        ActivationChanged
    }
}
