namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An identifiable part of the runtime (services, extensions, configurations, decorators, ...).
    /// </summary>
    public interface IRuntimePart : IIdentifiable<string>
    {
    }
}
