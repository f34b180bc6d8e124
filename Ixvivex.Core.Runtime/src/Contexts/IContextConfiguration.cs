namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// The configuration of a context (extension of the point <c>ixvivex.core.runtime.contexts</c>).
    /// </summary>
    public interface IContextConfiguration : IIdentifiable<string>
    {
        string Name { get; }

        string Description { get; }

        /// <summary>
        /// Gets or sets the id of the parent context (empty for none).
        /// </summary>
        string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the implementation name of the context class (empty for <see cref="Context"/>).
        /// </summary>
        string Implementation { get; set; }
    }
}
