namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A service of the platform, started and stopped by the <see cref="IServiceRegistry"/>.
    /// </summary>
    public interface IService : IRuntimePart, IIdentifiable<string>
    {
        void Start();

        void Stop();
    }
}
