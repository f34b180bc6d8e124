namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Builds/instantiates an object that adapts to the <see cref="IGraphNet"/> interface.
    /// </summary>
    public interface IGraphNetBuilder
    {
        /// <summary>
        /// Builds/instantiates an object that adapts to the <see cref="IGraphNet"/> interface.
        /// </summary>
        /// <returns>An object that adapts to the <see cref="IGraphNet"/> interface.</returns>
        IGraphNet Build();
    }
}
